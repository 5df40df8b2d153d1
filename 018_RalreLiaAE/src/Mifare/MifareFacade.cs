/*
 * Reads and writes blocks and changes keys on a contactless memory card through the reader, each
 * method being one wrapper call with no caching. The block, key slot and key type limits in the
 * summaries are not enforced here; the values go to the wrapper as given. Failures surface as
 * MiddlewareException carrying the wrapper's result code.
 */
using System;

namespace RalreLia.AE.Mifare
{
    /// <summary>
    /// Facade for providing access to classic card type.
    /// </summary>
    public class MifareFacade
    {
        private RalreLia.AE.ReadersMgt.PCSCReader reader;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="reader">the reader linked to the card.</param>
        public MifareFacade(RalreLia.AE.ReadersMgt.PCSCReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// Secure Load Key into the reader, internally this function send APDU Command to the card and get the responses.
        /// </summary>
        /// <param name="keyNum">Key number, can be only 0 [index for 0xFF 0x82 0x20 0x00 0x06] or 1 [index for 0xFF 0x82 0x20 0x01 0x06].</param>
        /// <param name="key">The key, must have length = 6 .</param>
        public void LoadKey(byte keyNum, byte[] key)
        {
            // Any non-zero result counts as failure, positive or negative.
            int result = IDCardWrapper.MF1_LoadKey(reader.CardHandle, keyNum, key);
            if (result != 0)
            {
                throw new RalreLia.AE.Exceptions.MiddlewareException(result);
            }
        }

        /// <summary>
        /// read binary data, internally this function send APDU Command to the card and get the responses.
        /// </summary>
        /// <param name="blockNum">Block number, can be only 4,5,8,9,12,13,14.</param>
        /// <param name="keyNum">Key number, can be only 0 [index for 0xFF 0x88 0x00 0x00 0x02] or 1 [index for 0xFF 0x88 0x00 0x01 0x02].</param>
        /// <param name="keyType">Key Type can be only 0x60 [A] , 0x61 [B].</param>
        /// <returns>16 bytes data read from the secured block.</returns>
        public byte[] ReadBinary(byte blockNum, byte keyNum, byte keyType)
        {
            byte[] binaryData;
            // Failure is detected by a null output rather than by the result code, which is only
            // used to build the exception.
            int result = IDCardWrapper.MF1_ReadBinary(reader.CardHandle, blockNum, keyNum, keyType, out binaryData);
            if (binaryData == null)
            {
                throw new RalreLia.AE.Exceptions.MiddlewareException(result);
            }
            return binaryData;
        }

        /// <summary>
        /// update binary data, internally this function send APDU Command to the card and get the responses.
        /// </summary>
        /// <param name="blockNum">Block number, can be only 4,5,8,9,12,13,14.</param>
        /// <param name="keyNum">Key number, can be only 0 [index for 0xFF 0x88 0x00 0x00 0x02] or 1 [index for 0xFF 0x88 0x00 0x01 0x02].</param>
        /// <param name="keyType">Key Type can be only 0x60 [A] , 0x61 [B].</param>
        /// <param name="data">The data to update with, must have length = 16 .</param>
        public void UpdateBinary(byte blockNum, byte keyNum, byte keyType, byte[] data)
        {
            // A non-zero result throws; on success nothing is returned.
            int result = IDCardWrapper.MF1_UpdateBinary(reader.CardHandle, blockNum, keyNum, keyType, data);
            if (result != 0)
            {
                throw new RalreLia.AE.Exceptions.MiddlewareException(result);
            }
        }

        /// <summary>
        /// update a key, internally this function send APDU Command to the card and get the responses.
        /// </summary>
        /// <param name="sectorNum">Sector Number of the key to update.</param>
        /// <param name="keyNum">
        /// Key number, can be only 0 [index for 0xFF 0x88 0x00 0x00 0x02] or 1 [index for 0xFF 0x88 0x00 0x01 0x02].</param>
        /// <param name="keyType">Key Type can be only 0x60 [A] , 0x61 [B].</param>
        /// <param name="AuthKey">The authentication key.</param>
        /// <param name="Key">The new key.</param>
        public void UpdateKey(byte sectorNum, byte keyNum, byte keyType,byte[] AuthKey, byte[] Key)
        {
            // Both AuthKey and the new Key go to the wrapper together with the sector, slot and
            // key type; any non-zero result throws.
            int result = IDCardWrapper.MF1_UpdateKey(reader.CardHandle, sectorNum, keyNum, keyType, AuthKey, Key);
            if (result != 0)
            {
                throw new RalreLia.AE.Exceptions.MiddlewareException(result);
            }
        }
    }
}
