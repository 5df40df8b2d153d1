/*
 * Holds one PC/SC context and the readers found under it. DiscoverReaders fills the reader list,
 * connecting each reader and reading its ATR where possible. The Select methods then pick a reader
 * from that list by ATR, name or detected card type, returning the first match or null. Call
 * order: DiscoverReaders (which establishes the context on first use), a Select method, work on
 * the chosen reader, then DisconnectAllReaders and CloseContext.
 */
using System;
using System.Text;
using System.Security.Cryptography;

using RalreLia.AE.Biometrics;
using RalreLia.AE.SM;
using RalreLia.AE.Utils;
using RalreLia.AE.SM.Client;

namespace RalreLia.AE.ReadersMgt
{
    /// <summary>
    /// Reader Management class: it is responsible for detecting readers.
    /// </summary>
    public class ReaderManagement
    {

        /// <summary>
        /// An array of possible readers, null if DiscoverReaders was not called before.
        /// </summary>
        private PCSCReader[] readers;
        /// <summary>
        /// The context handler, must be &gt; zero if connection established.
        /// </summary>
        private uint context;

        /// <summary>
        /// The field holds the detected readers
        /// </summary>
        public PCSCReader[] Readers
        {
            get { return readers; }
        }

        /// <summary>
        /// The field holds the context handler
        /// </summary>
        public uint Context
        {
            get { return context; }
        }

        /// <summary>
        /// Detect readers, this function must be called first before doing any operation, then call SelectReaderByName or
        /// SelectReaderByATR to select the active reader, then Connect function on the reader.
        /// </summary>
        public void DiscoverReaders()
        {
            // A zero context counts as none existing yet, so the context is created once and
            // reused on later calls; existing connections are dropped before the reader list is
            // rebuilt.
            if (context == 0) EstablishContext();
            DisconnectAllReaders();
            string[] reader_names = IDCardWrapper.ListReaders(context);
            // No readers yields an empty array rather than null, so the Select methods can loop
            // over it directly.
            if (reader_names == null)
            {
                readers = new PCSCReader[0];
                return;
            }
            readers = new PCSCReader[reader_names.Length];
            for (int i = 0; i < reader_names.Length; i++)
            {
                readers[i] = new PCSCReader();
                readers[i].ReaderName = reader_names[i];
                // A reader that fails to connect stays in the list unconnected and without an ATR;
                // the failure is swallowed so one reader cannot stop discovery of the rest.
                try
                {
                    readers[i].Connect(context);
                    if (readers[i].IsConnected())
                    {
                        readers[i].ExtractATR();
                    }
                }
                catch (Exceptions.MiddlewareException) { }
            }
        }

        /// <summary>
        /// Select Reader according to the ATR
        /// </summary>
        /// <param name="ATR">The ATR of the card</param>
        /// <returns>Reader linked to the card inserted.</returns>
        public PCSCReader SelectReaderByATR(byte[] ATR)
        {
            // Requires DiscoverReaders to have run, since readers is iterated directly. ATRs are
            // compared as UTF-8 decoded strings, and readers without an ATR are skipped.
            if (ATR == null) return null;
            for (int i = 0; i < readers.Length; i++)
            {
                if (readers[i].ATR != null && Encoding.UTF8.GetString(readers[i].ATR).Equals(Encoding.UTF8.GetString(ATR)))
                {
                    return readers[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Select Reader According the reader name
        /// </summary>
        /// <param name="readerName">The reader name</param>
        /// <returns>Reader object</returns>
        public PCSCReader SelectReaderByName(String readerName)
        {
            // Exact, case-sensitive name match; requires DiscoverReaders to have run.
            if (readerName == null) return null;
            for (int i = 0; i < readers.Length; i++)
            {
                if (readers[i].ReaderName != null && readers[i].ReaderName.Equals(readerName))
                {
                    return readers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Select test ID card inserted to SCR335 only, this is a convenience function to open the card according to reader type and ATR.
        /// </summary>
        /// <returns>return Test ID card reader if connected, null otherwise</returns>
        public PCSCReader SelectTestIDCardReader()
        {
            // Only connected readers are considered, and the first whose detected Type is a test
            // ID card wins.
            if (readers == null) return null;
            for (int i = 0; i < readers.Length; i++)
            {
                if (!readers[i].IsConnected()) continue;
                if (CardTypeEnum.IsUAE_ID_TEST_Card(readers[i].Type))
                {
                    return readers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Select ID card inserted to SCR331, this is a convenience function to open the card according to reader type.
        /// </summary>
        /// <returns>return ID card reader if connected, null otherwise</returns>
        public PCSCReader SelectIDCardReader()
        {
            if (readers == null) return null;
            for (int i = 0; i < readers.Length; i++)
            {
                // Contact interface only; a card seen through a contactless interface is left to
                // SelectIDCardContactlessReader. Unlike the test-card selector, this one does not
                // check IsConnected.
                if (CardTypeEnum.IsUAE_ID_Card(readers[i].Type) && !readers[i].IsContactless())
                {
                    return readers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Select ID card inserted to SCR331, with connectionType contactless, this is a convenience function to open the card according to connection type.
        /// </summary>
        /// <returns>return ID card reader if connected, null otherwise</returns>
        public PCSCReader SelectIDCardContactlessReader()
        {
            if (readers == null) return null;
            for (int i = 0; i < readers.Length; i++)
            {
                if (CardTypeEnum.IsUAE_ID_Card(readers[i].Type) && readers[i].IsContactless())
                {
                    return readers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Select the SAM card on the reader, this is a convenience function to return reader according to its type.
        /// </summary>
        /// <returns>Reader object or null</returns>
        public PCSCReader SelectSAM()
        {
            // Requires DiscoverReaders to have run; returns the first reader whose card type is a
            // SAM.
            for (int i = 0; i < readers.Length; i++)
            {
                if (CardTypeEnum.IsSAGEM_SAM_Card(readers[i].Type))
                {
                    return readers[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Disconnect all active readers, this convenience function is called internally by DiscoverReaders, call it before CloseContext function.
        /// </summary>
        public void DisconnectAllReaders()
        {
            if (readers == null) return;
            for (int i = 0; i < readers.Length; i++)
            {
                // Only readers in CONNECTED status are disconnected, and a failing disconnect is
                // ignored so the remaining readers are still processed.
                if (readers[i].Status == CardStatusEnum.CONNECTED)
                {
                    try
                    {
                        readers[i].Disconnect();
                    }
                    catch (Exceptions.MiddlewareException) { }
                }
            }
        }

        /// <summary>
        /// Establish PCSC context
        /// </summary>
        public void EstablishContext()
        {
            try
            {
                // Stores the new handle. A MiddlewareException passes through unchanged, and any
                // other error is rewrapped with its message only.
                this.context = IDCardWrapper.EstablishContext();
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e.Message);
            }
        }

        /// <summary>
        /// Close PCSC context.
        /// </summary>
        public void CloseContext()
        {
            try
            {
                // A negative result from the wrapper counts as failure and becomes a
                // MiddlewareException.
                int result = IDCardWrapper.CloseContext(context);
                if (result < 0)
                {
                    throw new Exceptions.MiddlewareException("Disconnection failed.");
                }
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e.Message);
            }
        }
    }
}
