using System;

namespace RalreLia.AE.ReadersMgt
{
	/// <summary>
	/// This class is to specify the ATR of UAE test card.
   /// The Wrapper function call IsUAETestCard() will return 0 if and only if the card is a UAE Test card
	/// to make use of this class please refer to <see cref="ReadersManagement.ConnectReader"/> function.
   /// if you wish to modify, once your code is finished it must be signed and reviewed by the issuing authority's IT Department.
   /// Please note that any updates done to this code will not be supported by this API.
   /// <newpara xml:space="preserve"></newpara>
   /// 
   /// Sample code to check UAE Test Card
   /// <code>
   /// byte[] _atr = null;
   /// String errorMessage = null;
   /// 
   /// // Initially check for a reader connected
   /// ReaderCollection readers = ReadersManagement.ListDevices();
   /// if (readers.Size >= 1)
   /// {
   ///   Reader reader = readers.FirstReader;
   ///   errorMessage = ReadersManagement.ConnectReader(readers.FirstReader, ref _atr);
   /// 
   ///   if (ATRSetting.Is_UAE_TestCard(_atr))
   ///   {	
   ///      Console.WriteLine("Card is Test");
   ///      errorMessage = ReadersManagement.DisconnectReader(readers.FirstReader);
   ///   }
   ///   else
   ///   {
   ///      Console.WriteLine("This is Not a Test Card");
   ///   }
   /// }
   /// else
   /// {
   ///   Console.WriteLine("No Reader exists");
   /// }
   /// </code>
	/// </summary>
	public class ATRSetting
	{
      /// <summary>
      /// This function returns true if the ATR is not null and IDCardWrapper.IsUAETestCard function returns 0 
      /// This function accepts the ATR array. If ATR array is NULL, it returns false.
      /// </summary>
      /// <param name="ATR">ATR byte array that needs to be verified</param>
      /// <returns>True if the pointer is not null and IsUAETestCard() == 0</returns>
      public static bool Is_UAE_TestCard(Byte[] ATR)
      {
         if (ATR == null)
            return false;
         int value = IDCardWrapper.IsUAETestCard(ATR);
         if (value == 0) return true;
         else return false;
      }

      /// <summary>
      /// This function returns true if the ATR is not null and IDCardWrapper.IsUAECard function returns 0
      /// This function accepts the ATR array. If ATR array is NULL, it returns false.
      /// </summary>
      /// <param name="ATR">ATR byte array that needs to be verified</param>
      /// <returns>True if the pointer is not null and is verified as UAE_Card </returns>
      public static bool Is_UAE_Card(Byte[] ATR)
      {
         if (ATR == null)
            return false;
         int value = IDCardWrapper.IsUAECard(ATR);
         if (value == 0) return true; // Any other value means it is not a UAE Card
         else return false;
      }

      /// <summary>
      /// This function returns true if the ATR is a UAESAM
      /// This function accepts the ATR array. If ATR array is NULL, it returns false.
      /// </summary>
      /// <param name="ATR">ATR byte array that needs to be verified</param>
      /// <returns>True if the pointer is not null and is verified as UAESAM </returns>
      public static bool Is_UAE_SAM(Byte[] ATR)
      {
         if (ATR == null)
            return false;
         int value = IDCardWrapper.IsUAESAM(ATR);
         if (value == 0) return true; // Any other value means it is not a UAE_SAM
         else return false;
      }


	}
}
