/*
 * Manages the labour container on the card with the same pattern as the other containers: one
 * IDCardWrapper Labour native call per method on the reader's card handle. A negative return code
 * is raised as a MiddlewareException with that code. Keys, PINs and data files with read and
 * update conditions are created here. Data is then written and read under a PIN and key passed
 * with each call, and access conditions can be frozen.
 */
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.Exceptions;

namespace RalreLia.AE.Containers
{
    public class LabourContainer
    {
        /// <summary>
        /// Source of CardHandle for every call and the container's only state.
        /// </summary>
        private PCSCReader reader;

        public LabourContainer(PCSCReader reader)
        {
            this.reader = reader;
        }

        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue) 
        {
            int ret = IDCardWrapper.LabourCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            // Zero and positive codes count as success; only negative codes throw, in every method
            // of this class.
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        public void CreatePin(byte pinNumber, byte[] pinValue)
        {
            int ret = IDCardWrapper.LabourCreatePIN(reader.CardHandle, pinNumber, pinValue);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {
            int ret = IDCardWrapper.LabourCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        /// <summary>
        /// PIN, key and offset are passed again on each write, because the container caches none of
        /// them.
        /// </summary>
        public void UpdateData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber,
                                                            byte[] keyValue, int offset, byte[] data) 
        {
            int ret = IDCardWrapper.LabourUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue,
                                                                keyFileID, keyNumber, keyValue, offset, data);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        /// <summary>
        /// Returns the buffer that the native read produced for the requested offset and size, and
        /// throws before returning on a negative code.
        /// </summary>
        public byte[] ReadData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID,
                                byte keyNumber, byte[] keyValue, int offset, int size)
        {
            byte[] data;
            int ret = IDCardWrapper.LabourReadBinary(reader.CardHandle, fileID, pinNumber, pinValue,
                                                            keyFileID, keyNumber, keyValue, offset, size, out data);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
            return data;
        }

        /// <summary>
        /// lockUpdate and lockRead select which of the file's conditions the native call locks.
        /// </summary>
        public void FreezeAccessConditions(byte fileID, bool lockUpdate, bool lockRead) 
        {
            int ret = IDCardWrapper.LabourFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }
    }
}
