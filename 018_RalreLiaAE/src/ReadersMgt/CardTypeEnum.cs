using System;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.ReadersMgt
{
    /// <summary>
    /// CardType Enumerator.
    /// </summary>
    public class CardTypeEnum
    {
        public static Int32 UAE_ID_CARD = 1;
        public static Int32 SAGEM_SAM_CARD = 0;
        public static Int32 UNKNOWN_CARD = -1;
        public static Int32 UAE_ID_TEST_CARD = 2;

        /// <summary>
        /// CardType enumerator.
        /// </summary>
        /// <param name="type"></param>
        public CardTypeEnum(Int32 type)
        {

            this.type = type;

        }

        /// <summary>
        /// Returns the CardType as a string.
        /// </summary>
        /// <returns>The string equivalent of Int32 value.</returns>
        public string ToString()
        {

            if (IsUAE_ID_Card(type))
            {
                return "UAE_ID_CARD";
            }
            else if (IsUAE_ID_TEST_Card(type))
            {
                return "UAE_ID_TEST_CARD";
            }
            else if (IsSAGEM_SAM_Card(type))
            {
                return "SAGEM_SAM_CARD";
            }
            else return "UNKNOWN_CARD";
        }

        private Int32 type = -1;

        /// <summary>
        /// Checks the card type.
        /// </summary>
        /// <param name="type">Int32</param>
        /// <returns>If true, the specified card is a UAE_ID_CARD.</returns>
        public static bool IsUAE_ID_Card(Int32 type)
        {
            if (type == (Int32) CardTypeEnum.UAE_ID_CARD)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks the card type.
        /// </summary>
        /// <param name="type">Int32</param>
        /// <returns>If true, the specified card is a SAGEM_SAM_CARD.</returns>
        public static bool IsSAGEM_SAM_Card(Int32 type)
        {
            if (type == (Int32) CardTypeEnum.SAGEM_SAM_CARD)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Checks the card type.
        /// </summary>
        /// <param name="type">Int32</param>
        /// <returns>If true, the specified card is a UNKNOWN_CARD.</returns>
        public static bool IsUNKNOWN_Card(Int32 type)
        {
            if (type == (Int32) CardTypeEnum.UNKNOWN_CARD)
                return true;
            else
                return false;
        }
        
        /// <summary>
        /// Checks the card type.
        /// </summary>
        /// <param name="type">Int32</param>
        /// <returns>If true, the specified card is a UAE_ID_TEST_CARD.</returns>
        public static bool IsUAE_ID_TEST_Card(Int32 type)
        {
            if (type == (Int32) CardTypeEnum.UAE_ID_TEST_CARD)
                return true;
            else
                return false;
        }

    }
}
