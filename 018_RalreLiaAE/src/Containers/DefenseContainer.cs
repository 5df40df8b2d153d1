/*
 * Handles the Defense container on the card: it creates keys, PINs and transparent data files
 * there, and reads, updates and locks those files. Every method sends its arguments, together with
 * the reader's current CardHandle, to one native IDCardWrapper call. A negative status is thrown
 * as a MiddlewareException carrying that code, while zero and positive results are ignored. Keys
 * and PINs have to exist before UpdateData and ReadData can use them. Nothing is cached between
 * calls, so each read or write supplies its PIN and key anew.
 */
using System;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.Containers
{
    public class DefenseContainer
    {
        /// <summary>
        /// CardHandle is read from this reader on every call, so after a Mifare switch or a
        /// reconnect the new handle is the one used.
        /// </summary>
        private PCSCReader reader;

        public DefenseContainer(PCSCReader reader)
        {
            // A null reader is accepted here and only fails at the first method call, as an
            // unwrapped NullReferenceException.
            this.reader = reader;
        }

        /// <summary>
        /// creates a symmetric key under the Defense container. The master key 0x10 under the Dinf shall be
        /// used to create the key.
        /// </summary>
        /// <param name="keyFileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="keyNumber">the id of the key that will be created, must be in the range {00 - 09}</param>
        /// <param name="keyValue">data represents the key value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue)
        {
            // The key file ID, key number and key value are passed on without any checks in this
            // class.
            int result = IDCardWrapper.DefenseCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            // Only a negative status is a failure; its code is kept unchanged in the exception so
            // callers can tell card errors apart.
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a pin code under the Defense container. The master key 0x10 under the Dinf shall be used
        /// to create the pin.
        /// </summary>
        /// <param name="pinNumber">the id of the pin that will be created, must be in the range {00 - 09}</param>
        /// <param name="pinValue">the pin value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreatePin(byte pinNumber, byte[] pinValue)
        {
            // The PIN number and value go to the wrapper as given; a failed creation throws with
            // the card's code.
            int result = IDCardWrapper.DefenseCreatePIN(reader.CardHandle, pinNumber, pinValue);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a transparent binary file under the Defense container. As a best practice the applet
        /// creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="readAC">the access condition for reading the file</param>
        /// <param name="updateAC">the access condition for updating the file</param>
        /// <param name="fileSize">the size in bytes</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {
            // The read and update FAC values and the file size are forwarded exactly as given.
            int result = IDCardWrapper.DefenseCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// updates data under the Defense container. As a best practice the applet creates files, when they are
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
            // Each write carries both a PIN and a key, since this object remembers no
            // authentication between calls.
            int result = IDCardWrapper.DefenseUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// reads data under the Defense container.the master key 0x10 under the Dinf shall be used to create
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
            // The data comes back through the out parameter and is returned only for a
            // non-negative status.
            int result = IDCardWrapper.DefenseReadBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, size, out data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
            return data;
        }

        /// <summary>
        /// applies the access conditions to a file. The master key 0x10 under the Dinf shall be used to create the
        /// key. As a best practice the applet creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of a file</param>
        /// <param name="lockUpdate">whether to lock update or not</param>
        /// <param name="lockRead">whether to lock read or not</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void FreezeAccessConditions(byte fileID, Boolean lockUpdate, Boolean lockRead)
        {
            // If this call returns normally, the status was non-negative; otherwise it throws
            // before returning.
            int result = IDCardWrapper.DefenseFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

    }
}
