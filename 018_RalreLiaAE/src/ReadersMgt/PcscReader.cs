/*
 * Wraps one PC/SC reader and the card session opened on it. Connect must come first: it stores the
 * native card handle and the context, and every later call works through CardHandle, which the
 * biometric facade and the containers read from this reader at each call. ExtractATR reads the
 * answer-to-reset and sets Type from it. SwitchToMifareEmulation can swap the handle for an
 * emulation handle, which all those users then share. Disconnect closes the handle and drops most
 * cached facades, so the getters build fresh ones for the next session.
 */
using System;
using RalreLia.AE.Exceptions;
using RalreLia.AE.FamilyBookData;
using RalreLia.AE.PublicData;
using RalreLia.AE.PKI;
using RalreLia.AE.Biometrics;
using RalreLia.AE.Mifare;

namespace RalreLia.AE.ReadersMgt
{
    /// <summary>
    /// This class is a wrapper to the PCSC ID card readers.
    /// </summary>
    public class PCSCReader
    {
        /// <summary>
        /// Facades are created on first request and handed this reader; Disconnect nulls
        /// publicDataFacade, cardInfo, pkiFacade and biometricFacade.
        /// </summary>
        private PublicDataFacade publicDataFacade = null;
        private FamilyBookDataFacade familyBookDataFacade = null;
        private PKIFacade pkiFacade = null;
        private BiometricFacade biometricFacade = null;
        private CardInfo cardInfo = null;
        private MifareFacade mifareFacade = null;


        private string readerName = null;
        /// <summary>
        /// Native handle from Connect, where zero means no connection; SwitchToMifareEmulation may
        /// replace it.
        /// </summary>
        private uint cardHandle;
        private byte[] atr = null;
        /// <summary>
        /// The default enum value 0 makes this DISCONNECTED until Connect runs.
        /// </summary>
        private CardStatusEnum status;
        /// <summary>
        /// Stays UNKNOWN_CARD until ExtractATR classifies the card.
        /// </summary>
        private int type = CardTypeEnum.UNKNOWN_CARD;
        private Boolean contactless;
        /// <summary>
        /// Stored only after a successful Connect, because SwitchToMifareEmulation needs it to open
        /// the emulation handle.
        /// </summary>
        private uint context;

        public uint CardHandle
        {
            get
            {
                return cardHandle;
            }
        }

        public string ReaderName
        {
            get
            {
                return readerName;
            }
            set
            {
                this.readerName = value;
            }
        }

        public byte[] ATR
        {
            get
            {
                return atr;
            }
        }

        public CardStatusEnum Status
        {
            get
            {
                return status;
            }
        }

        public int Type
        {
            get
            {
                return type;
            }
        }

        /// <summary>
        /// connect the middleware to the reader
        /// </summary>
        /// <exception cref="MiddlewareException"></exception>
        public void Connect(uint context)
        {
            // ReaderName must be set before Connect; a missing name is rejected before any native
            // call is made.
            if (readerName == null)
            {
                throw new MiddlewareException("PCSC reader name is null.");
            }
            cardHandle = IDCardWrapper.Connect(context, readerName);
            // A zero handle is reported through Status rather than as an exception, so callers
            // must check Status or IsConnected afterwards.
            if (cardHandle == 0)
            {
                status = CardStatusEnum.CONNECTION_FAILED;
            }
            else
            {
                status = CardStatusEnum.CONNECTED;
                this.context = context;
            }
        }


        /// <summary>
        /// checks if the reader is contactless
        /// </summary>
        /// <returns>true if contactless; otherwise, false</returns>
        public Boolean IsContactless()
        {
            // Only a native result of 1 counts as contactless; every other value, error codes
            // included, gives false.
            return IDCardWrapper.IsContactlessReader(cardHandle) == 1;
        }

        /// <summary>
        /// checks if the reader is in Mifare emulation mode
        /// </summary>
        /// <returns>true if Mifare emulation is active; otherwise, false</returns>
        public Boolean IsMifareEmulationActive()
        {
            return IDCardWrapper.MF1_IsMifareEmulationActive(cardHandle) == 1;
        }

        /// <summary>
        /// start Mifare Emulation
        /// </summary>
        /// <param name="readerID"></param>
        /// <returns>MifareFacde class which holds all Mifare-related functions</returns>
        public MifareFacade SwitchToMifareEmulation(int readerID)
        {
            // A reader that is not contactless gets null rather than an exception.
            if (!IsContactless())
            {
                return null;
            }
            if (mifareFacade == null)
            {
                mifareFacade = new MifareFacade(this);
            }
            // When emulation is already active the current handle is kept, so repeated calls
            // return the same facade without switching again.
            if (!IsMifareEmulationActive())
            {
                uint newReaderHandle = IDCardWrapper.MF1_SwitchToMifareEmulation(readerID, context, cardHandle, readerName);
                // A zero handle means the switch failed; the exception is thrown before the old
                // handle is replaced, so it stays in place.
                if (newReaderHandle == 0)
                {
                    throw new MiddlewareException(ErrorCodes.E_SWITCH_TO_MIFARE);
                }
                // From now on CardHandle is the emulation handle, and every facade that reads
                // CardHandle talks to the card through it.
                cardHandle = newReaderHandle;
            }
            return mifareFacade;
        }

        /// <summary>
        /// extract card ATR
        /// </summary>
        /// <exception cref="MiddlewareException"></exception>
        public void ExtractATR()
        {
            byte[] atr = null;
            try
            {
                // A failure other than MiddlewareException clears the stored ATR and is rewrapped
                // as a MiddlewareException.
                IDCardWrapper.GetATR(cardHandle, out atr);
                if (atr == null)
                {
                    throw new MiddlewareException("Can not extract ATR."); 
                }
                this.atr = atr;
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                this.atr = null;
                throw new MiddlewareException(e.Message);
            }
            // Classification runs only after a successful read. The card, test card and SAM checks
            // run in that order, the first match wins, and anything else becomes UNKNOWN_CARD.
            if (ATRSetting.Is_UAE_Card(ATR))
            {
                this.type = CardTypeEnum.UAE_ID_CARD;
            }
            else if (ATRSetting.Is_UAE_TestCard(ATR))
            {
                this.type = CardTypeEnum.UAE_ID_TEST_CARD;
            }
            else if (ATRSetting.Is_UAE_SAM(ATR))
            {
                this.type = CardTypeEnum.SAGEM_SAM_CARD;
            }
            else
            {
                this.type = CardTypeEnum.UNKNOWN_CARD;
            }
        }

        /// <summary>
        /// extract CardInfo object
        /// </summary>
        /// <returns></returns>
        public CardInfo GetCardInfo()
        {
            // Built once and cached, so repeated calls share one CardInfo until Disconnect clears
            // it.
            if (cardInfo == null)
            {
                cardInfo = new CardInfo(this);
            }
            return cardInfo;
        }

        /// <summary>
        /// extract PublicData object
        /// </summary>
        /// <returns>Publicdata class which holds all public/personal data items</returns>
        public PublicDataFacade GetPublicDataFacade()
        {
            if (publicDataFacade == null)
            {
                publicDataFacade = new PublicDataFacade(this);
            }
            return publicDataFacade;
        }

        /// <summary>
        /// extract FamilyBookData object
        /// </summary>
        /// <returns>FamilyBookData class which holds all family book data items</returns>
        public FamilyBookDataFacade GetFamilyBookDataFacade()
        {
            if (familyBookDataFacade == null)
            {
                familyBookDataFacade = new FamilyBookDataFacade(this);
            }
            return familyBookDataFacade;
        }

        /// <summary>
        /// Reusing one biometric facade keeps its loaded BITs and templates between calls until
        /// Disconnect drops it.
        /// </summary>
        public BiometricFacade GetBiometricFacade()
        {
            if (biometricFacade == null)
            {
                biometricFacade = new BiometricFacade(this);
            }
            return biometricFacade;
        }

        public PKIFacade GetPKIFacade()
        {
            if (pkiFacade == null)
            {
                pkiFacade = new PKIFacade(this);
            }
            return pkiFacade;
        }

        /// <summary>
        /// disconnect the card session to the reader
        /// </summary>
        /// <exception cref="MiddlewareException"></exception>
        public void Disconnect()
        {
            // The facades are cleared and Status changes only when the native disconnect returns
            // normally; on an exception Status keeps its old value.
            try
            {
                IDCardWrapper.Disconnect(cardHandle);
                publicDataFacade = null;
                cardInfo = null;
                pkiFacade = null;
                biometricFacade = null; ;
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }
            status = CardStatusEnum.DISCONNECTED;
        }

        public Boolean IsConnected()
        {
            // CONNECTION_FAILED and DISCONNECTED both count as not connected.
            if (status == CardStatusEnum.CONNECTED)
                return true;
            else
                return false;
        }

    }
}
