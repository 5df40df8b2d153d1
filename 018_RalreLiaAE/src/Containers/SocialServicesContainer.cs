/*
 * Gives access to the Social Services container on the card, covering its keys, PINs and
 * transparent data files and the reads, writes and access locks on them. Each method passes its
 * arguments, with the reader's CardHandle as it stands at call time, to one native IDCardWrapper
 * function. A negative result is thrown as a MiddlewareException holding that code, and any other
 * result is discarded. Keys and PINs must be created before UpdateData and ReadData refer to them.
 * No PIN or key is remembered, so each read or write sends them again.
 */
using System;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.Containers
{
   public class SocialServicesContainer
    {
       /// <summary>
       /// CardHandle is taken from this reader on every call, so a Mifare switch or a new
       /// connection changes the handle these methods use.
       /// </summary>
       private PCSCReader reader;

       public SocialServicesContainer(PCSCReader reader)
        {
            // The reader is not checked for null; a null reader throws NullReferenceException,
            // unwrapped, on the first method call.
            this.reader = reader;
        }

         /// <summary>
        /// creates a symmetric key under the Social Services container. The master key 0x10 under the Sinf shall be
        /// used to create the key.
        /// </summary>
        /// <param name="keyFileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="keyNumber">the id of the key that will be created, must be in the range {00 - 09}</param>
        /// <param name="keyValue">data represents the key value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue)
        {
            // The key file ID, key number and key value reach the wrapper without any checks in
            // this class.
            int result = IDCardWrapper.SocialServicesCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            // Negative means failure, and the exact code is carried in the exception so callers
            // can tell card errors apart.
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a pin code under the Social Services container. The master key 0x10 under the Sinf shall be used
        /// to create the pin.
        /// </summary>
        /// <param name="pinNumber">the id of the pin that will be created, must be in the range {00 - 09}</param>
        /// <param name="pinValue">the pin value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreatePin(byte pinNumber, byte[] pinValue)
        {
            // The PIN number and value are forwarded unchanged; if creation fails the card's code
            // is thrown.
            int result = IDCardWrapper.SocialServicesCreatePIN(reader.CardHandle, pinNumber, pinValue);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a transparent binary file under the Social Services container. As a best practice the applet
        /// creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="readAC">the access condition for reading the file</param>
        /// <param name="updateAC">the access condition for updating the file</param>
        /// <param name="fileSize">the size in bytes</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {
            // Both FAC access conditions and the file size are handed to the wrapper as given.
            int result = IDCardWrapper.SocialServicesCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// updates data under the Social Services container. As a best practice the applet creates files, when they are
        /// required.
        /// </summary>
        /// <param name="fileID">the id of a file</param>
        /// <param name="pinNumber">the id of a pin, which shall be present in the same container</param>
        /// <param name="pinValue">the pin value</param>
        /// <param name="keyFileID">the id of a file containing the index of the key</param>
        /// <param name="keyNumber">the id of a key number, which shall be present in the keyFile file</param>
        /// <param name="keyValue">the key value</param>
        /// <param name="offset">the offset to start reading data from</param>
        /// <param name="data">a stream of data to be written to the internal file structure</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void UpdateData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber, byte[] keyValue, int offset, byte[] data)
        {
            // A PIN and a key accompany every write, because this object holds no authentication
            // state between calls.
            int result = IDCardWrapper.SocialServicesUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// reads data under the Social Services container.the master key 0x10 under the Sinf shall be used to create
        /// the key.As a best practice the applet creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of a file</param>
        /// <param name="pinNumber">the id of a pin, which shall be present in the same container</param>
        /// <param name="pinValue">the pin value</param>
        /// <param name="keyFileID">the id of a file containing the index of the key</param>
        /// <param name="keyNumber">the id of a key number, which shall be present in the keyFile file</param>
        /// <param name="keyValue">the key value</param>
        /// <param name="offset">the offset to start reading data from</param>
        /// <param name="size">data size that shall be read. Should be in the range 1-255</param>
        /// <returns>array of read data</returns>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public byte[] ReadData(byte fileID, byte pinNumber, byte[] pinValue, byte keyFileID, byte keyNumber, byte[] keyValue, int offset, int size)
        {
            byte[] data;
            // The bytes arrive through the out parameter and are returned only when the status is
            // not negative.
            int result = IDCardWrapper.SocialServicesReadBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, size, out data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
            return data;
        }

        /// <summary>
        /// applies the access conditions to a file. The master key 0x10 under the Sinf shall be used to create the
        /// key. As a best practice the applet creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of a file</param>
        /// <param name="lockUpdate">whether to lock update or not</param>
        /// <param name="lockRead">whether to lock read or not</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void FreezeAccessConditions(byte fileID, Boolean lockUpdate, Boolean lockRead)
        {
            // A normal return means the wrapper reported a non-negative status; any failure throws
            // first.
            int result = IDCardWrapper.SocialServicesFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

    }
}
