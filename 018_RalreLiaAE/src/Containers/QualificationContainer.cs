/*
 * Forwards operations on the card's qualification storage area to IDCardWrapper through the
 * reader's card handle. These operations create keys, PINs and data files with access conditions,
 * read and write data, and freeze access conditions. Every method throws MiddlewareException when
 * the wrapper returns a negative code and treats zero or positive codes as success. No method
 * catches other exceptions, so they propagate unwrapped. ReadData and UpdateData take a PIN number
 * and value and a key file, number and value, in the same form CreatePin and CreateKey accept.
 */
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.Containers
{
    /// <summary>
    /// Class to access qualification applet ressource 
    /// </summary>
    public class QualificationContainer
    {
        private PCSCReader reader;

        public QualificationContainer(PCSCReader reader)
        {
            this.reader = reader;
        }
        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue)
        {


            int retCode = IDCardWrapper.QualificationCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
        }

        public void CreatePin(byte pinNumber, byte[] pinValue)
        {

            int retCode = IDCardWrapper.QualificationCreatePIN(reader.CardHandle, pinNumber, pinValue);

            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
        }
        /// <summary>
        /// readAC and updateAC set the access conditions for reading and updating the new file.
        /// fileSize is its size as handed to the wrapper.
        /// </summary>
        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {

            int retCode = IDCardWrapper.QualificationCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
        }

        public void UpdateData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber, byte[] keyValue, int offset, byte[] data)
        {

            int retCode = IDCardWrapper.QualificationUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, data);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
        }
        /// <summary>
        /// data comes from the wrapper's out parameter and is returned only when the code is not
        /// negative.
        /// </summary>
        public byte[] ReadData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber, byte[] keyValue, int offset, int size)
        {
            byte[] data;
            int retCode = IDCardWrapper.QualificationReadBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, size, out data);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
            return data;
        }

        /// <summary>
        /// The two flags choose which access conditions, update and read, this call freezes for the
        /// file.
        /// </summary>
        public void FreezeAccessConditions(byte fileID, bool lockUpdate, bool lockRead)
        {
            int retCode = IDCardWrapper.QualificationFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }
        }
    }
}
