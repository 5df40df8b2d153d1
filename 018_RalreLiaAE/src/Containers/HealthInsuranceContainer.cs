/*
 * Manages the health insurance container on the card: it creates keys, PINs and transparent data
 * files there, then reads, updates and locks those files. Every method forwards its arguments,
 * together with the reader's current CardHandle, to one native IDCardWrapper call. A negative
 * status becomes a MiddlewareException carrying that code, while zero and positive results are
 * dropped. Keys and PINs have to exist before UpdateData and ReadData can name them. Nothing is
 * cached here, so each read or write supplies its PIN and key again.
 */
using System;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.Containers
{
    public class HealthInsuranceContainer
    {
        /// <summary>
        /// Shared with the reader's other users; CardHandle is read at each call, so after a Mifare
        /// switch or a reconnect the new handle is used.
        /// </summary>
        private PCSCReader reader;

        public HealthInsuranceContainer(PCSCReader reader)
        {
            // There is no null check here: a null reader fails only at the first method call, as
            // an unwrapped NullReferenceException.
            this.reader = reader;
        }

        /// <summary>
        /// creates a symmetric key under the health insurance container. The master key 0x10 under the Hinf shall be
        /// used to create the key.
        /// </summary>
        /// <param name="keyFileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="keyNumber">the id of the key that will be created, must be in the range {00 - 09}</param>
        /// <param name="keyValue">data represents the key value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateKey(byte keyFileID, byte keyNumber, byte[] keyValue)
        {
            // The key file ID, key number and key value are passed through without any checks in
            // this class.
            int result = IDCardWrapper.HealthInsuranceCreateKey(reader.CardHandle, keyFileID, keyNumber, keyValue);
            // Only a negative status counts as a failure; its code goes into the exception
            // unchanged, so callers can tell card errors apart.
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a pin code under the health insurance container. The master key 0x10 under the Hinf shall be used
        /// to create the pin.
        /// </summary>
        /// <param name="pinNumber">the id of the pin that will be created, must be in the range {00 - 09}</param>
        /// <param name="pinValue">the pin value</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreatePin(byte pinNumber, byte[] pinValue)
        {
            // The PIN number and value go to the wrapper unchanged; a failed creation throws with
            // the card's code.
            int result = IDCardWrapper.HealthInsuranceCreatePIN(reader.CardHandle, pinNumber, pinValue);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// creates a transparent binary file under the health insurance container. As a best practice the applet
        /// creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of the file that will be created, must be in the range {01 - FF}</param>
        /// <param name="readAC">the access condition for reading the file</param>
        /// <param name="updateAC">the access condition for updating the file</param>
        /// <param name="fileSize">the size in bytes</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void CreateDataFile(byte fileID, FAC readAC, FAC updateAC, int fileSize)
        {
            // The FAC values for reading and updating and the file size reach the wrapper exactly
            // as given.
            int result = IDCardWrapper.HealthInsuranceCreateDataFile(reader.CardHandle, fileID, readAC, updateAC, fileSize);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// updates data under the health insurance container. As a best practice the applet creates files, when they are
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
            // Both a PIN and a key are sent with every write, because this object keeps no
            // authentication state between calls.
            int result = IDCardWrapper.HealthInsuranceUpdateBinary(reader.CardHandle, fileID, pinNumber, pinValue,keyFileID, keyNumber, keyValue, offset, data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

        /// <summary>
        /// reads data under the health insurance container.the master key 0x10 under the Hinf shall be used to create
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
            // The data array comes back through the out parameter and is returned only when the
            // status is not negative.
            int result = IDCardWrapper.HealthInsuranceReadBinary(reader.CardHandle, fileID, pinNumber, pinValue, keyFileID, keyNumber, keyValue, offset, size, out data);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
            return data;
        }

        /// <summary>
        /// applies the access conditions to a file. The master key 0x10 under the Hinf shall be used to create the
        /// key. As a best practice the applet creates files, when they are required.
        /// </summary>
        /// <param name="fileID">the id of a file</param>
        /// <param name="lockUpdate">whether to lock update or not</param>
        /// <param name="lockRead">whether to lock read or not</param>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public void FreezeAccessConditions(byte fileID, Boolean lockUpdate, Boolean lockRead)
        {
            // As in the other methods, a call that returns normally had a non-negative status;
            // otherwise it throws before returning.
            int result = IDCardWrapper.HealthInsuranceFreezeAccessConditions(reader.CardHandle, fileID, lockUpdate, lockRead);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
        }

    }
}
