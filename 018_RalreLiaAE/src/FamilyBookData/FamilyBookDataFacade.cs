/*
 * Reads the family book records from the card through IDCardWrapper, caching the result, and
 * writes single member files chosen by the byte IDs below. The IDs are the family head at 0x02,
 * wives 1 to 4 at 0x03 to 0x06, and children 1 to 20 at 0x21 to 0x34. The child IDs run
 * contiguously, so child n is 0x20 + n; for example, child 12 is 0x2C. UpdateFamilyBook does not
 * clear the cache, so call ReadFamilyBookData with refresh true afterwards to see the change.
 */
using System;

using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.FamilyBookData
{
    /// <summary>
    /// Facade class for FamilyBook Data access 
    /// </summary>
    public class FamilyBookDataFacade
    {
        public static readonly byte FAMILY_HEAD_FILE_ID = 0x02;
        public static readonly byte WIFE_1_FILE_ID = 0x03;
        public static readonly byte WIFE_2_FILE_ID = 0x04;
        public static readonly byte WIFE_3_FILE_ID = 0x05;
        public static readonly byte WIFE_4_FILE_ID = 0x06;
        public static readonly byte CHILD_1_FILE_ID = 0x21;
        public static readonly byte CHILD_2_FILE_ID = 0x22;
        public static readonly byte CHILD_3_FILE_ID = 0x23;
        public static readonly byte CHILD_4_FILE_ID = 0x24;
        public static readonly byte CHILD_5_FILE_ID = 0x25;
        public static readonly byte CHILD_6_FILE_ID = 0x26;
        public static readonly byte CHILD_7_FILE_ID = 0x27;
        public static readonly byte CHILD_8_FILE_ID = 0x28;
        public static readonly byte CHILD_9_FILE_ID = 0x29;
        public static readonly byte CHILD_10_FILE_ID = 0x2A;

        public static readonly byte CHILD_11_FILE_ID = 0x2B;
        public static readonly byte CHILD_12_FILE_ID = 0x2C;
        public static readonly byte CHILD_13_FILE_ID = 0x2D;
        public static readonly byte CHILD_14_FILE_ID = 0x2E;
        public static readonly byte CHILD_15_FILE_ID = 0x2F;
        public static readonly byte CHILD_16_FILE_ID = 0x30;
        public static readonly byte CHILD_17_FILE_ID = 0x31;
        public static readonly byte CHILD_18_FILE_ID = 0x32;
        public static readonly byte CHILD_19_FILE_ID = 0x33;
        public static readonly byte CHILD_20_FILE_ID = 0x34;
        private FamilyBookData familyBookData;

        private PCSCReader reader;

        public FamilyBookDataFacade(PCSCReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// The cache check runs before the try block. Unlike the other wrapper calls, any nonzero
        /// code here counts as failure, including positive ones.
        /// </summary>
        public FamilyBookData ReadFamilyBookData(bool refresh)
        {
            if (refresh)
            {
                this.familyBookData = null;
            }

            if (familyBookData != null)
                return familyBookData;


            try
            {
                int retCode = IDCardWrapper.ReadFamilyBookData(reader.CardHandle, out familyBookData);
                if (retCode != 0)
                {
                    throw new MiddlewareException(retCode);
                }
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }

            return familyBookData;
        }

        /// <summary>
        /// Only negative codes throw here, which is looser than the nonzero check in
        /// ReadFamilyBookData. Exceptions from the wrapper are not wrapped.
        /// </summary>
        public void UpdateFamilyBook(byte fileID, byte[] fileData)
        {
            int retCode = IDCardWrapper.UpdateFamilyBook(reader.CardHandle, fileID, fileData);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }  
        }

        

    }
}
