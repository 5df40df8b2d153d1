/*
 * Manages the driving-licence container on the card through one IDCardWrapper native call per
 * method, each given the reader's card handle. Any negative return code becomes a
 * MiddlewareException carrying that code. CreateKey and CreatePin set up keys and PINs,
 * CreateDataFile sets up files with read and update conditions, and UpdateData and ReadData access
 * those files. FreezeAccessConditions locks a file's conditions.
 */
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.Exceptions;

namespace RalreLia.AE.Containers
{
    public class DrivingLicenseContainer
    {
        /// <summary>
        /// Supplies CardHandle to every call; the container keeps no other state.
        /// </summary>
        private PCSCReader reader;

        public DrivingLicenseContainer(PCSCReader reader)
        {
            this.reader = reader;
        }

        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue)
        {
            int ret = IDCardWrapper.DrivingLicenseCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            // Only negative codes are failures; zero and positive codes count as success in every
            // method here.
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        public void CreatePin(byte pinNumber, byte[] pinValue)
        {
            int ret = IDCardWrapper.DrivingLicenseCreatePIN(reader.CardHandle, pinNumber, pinValue);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {
            int ret = IDCardWrapper.DrivingLicenseCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        /// <summary>
        /// Takes the PIN and key material with the byte offset on every write. Nothing is cached
        /// between calls, so each call supplies them again.
        /// </summary>
        public void UpdateData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber,
                                                            byte[] keyValue, int offset, byte[] data)
        {
            int ret = IDCardWrapper.DrivingLicenseUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue,
                                                                keyFileID, keyNumber, keyValue, offset, data);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        /// <summary>
        /// Returns the buffer that the native read hands back for the requested offset and size,
        /// and throws before returning on a negative code.
        /// </summary>
        public byte[] ReadData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID,
                                byte keyNumber, byte[] keyValue, int offset, int size)
        {
            byte[] data;
            int ret = IDCardWrapper.DrivingLicenseReadBinary(reader.CardHandle, fileID, pinNumber, pinValue,
                                                            keyFileID, keyNumber, keyValue, offset, size, out data);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
            return data;
        }

        /// <summary>
        /// The two flags choose which of the file's update and read conditions the native call
        /// locks.
        /// </summary>
        public void FreezeAccessConditions(byte fileID, bool lockUpdate, bool lockRead)
        {
            int ret = IDCardWrapper.DrivingLicenseFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }
    }
}
