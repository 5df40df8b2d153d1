/*
 * Reads identification values from the card in the given reader through IDCardWrapper and caches
 * most of them for the object's lifetime. Each cached getter reads from the card on its first
 * call, stores the result in its field, and returns a copy of that field on later calls, so one
 * CardInfo reflects the card present at first read. A null result from the wrapper becomes a
 * MiddlewareException, and any other error is wrapped in one. The card serial number is the
 * exception: it is read from the card on every call.
 */
using System;
using System.Text;

namespace RalreLia.AE.ReadersMgt
{
    /// <summary>
    /// Read informatry and logical data from the card.
    /// </summary>
    public class CardInfo
    {
        // fields
        private PCSCReader reader;
        private byte[] cplc0101;                // holds CPLC tag 0101, call CardInfo.GetCPLC0101 to read it.
        private byte[] cplc9F7F;                // holds CPLC tag 9F7F, call CardInfo.GetCPLC9F7F to read it.
        private byte[] cardSerialNumber;        // holds the card serial number, call CardInfo.GetCardSerialNumber to read it.
        private byte[] chipSerialNumber;        // holds the chip serial number, call CardInfo.GetChipSerialNumber to read it.
        private byte[] issuerSerialNumber;      // holds the issuer serial number, call CardInfo.GetIssuerSerialNumber to read it.
        private byte[] issuerReferenceNumber;   // holds the issuer reference, call CardInfo.GetIssuerReferenceNumber to read it.
        private byte[] mocSerialNumber;         // holds the MOC serial number, call CardInfo.GetMOCSerialNumber to read it.
        private byte[] mocAppletState;          // holds the MOC state, call CardInfo.GetMOCAppletState to read it.
        private byte[] maxFailedMatch;          // holds the maximum number of failures for OnCard matching, call CardInfo.GetMaxFailedMatch to read it.
        private byte[] mocAlgorithmVersion;     //Support for MOC Version > 1.2 
        private int cardVersion;                //Support for Card ID and PKI applet version

        /// <summary>
        /// constructor.
        /// </summary>
        /// <param name="reader">The reader holding the card to read.</param>
        public CardInfo(PCSCReader reader)
        {
            // The reader is kept rather than its handle, so each read uses reader.CardHandle as it
            // is at call time.
            this.reader = reader;
        }

        /// <summary>
        /// Read the card serial number.
        /// </summary>
        /// <returns>8 bytes card serial number.</returns>
        public byte[] GetCardSerialNumber()
        {
            // Not cached: every call goes to the card, and the field only keeps the latest value.
            try
            {
                IDCardWrapper.GetCardSerialNumber(reader.CardHandle, out cardSerialNumber);
                if (cardSerialNumber == null) throw new Exceptions.MiddlewareException("can not read card serial number.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                // Cards without this command return the 30 ASCII bytes of the code name instead of
                // throwing. Callers that require an 8-byte serial number, such as IsCardGenuine
                // and IsCardGenuineEx, then reject it by size.
                if (e.Code == Exceptions.ErrorCodes.E_NOT_SUPPORTED_IMPLEMENTATION)
                {
                    return System.Text.Encoding.ASCII.GetBytes("E_NOT_SUPPORTED_IMPLEMENTATION");
                }

                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return cardSerialNumber;
        }

        /// <summary>
        /// Read the chip serial number, if called before read the chip serial number from the chipSerialNumber field.
        /// </summary>
        /// <returns>8 bytes chip serial number.</returns>
        public byte[] GetChipSerialNumber()
        {
            // Once read, later calls return a copy of the stored value without asking the card
            // again, even if a different card is now in the reader.
            if (chipSerialNumber!=null) return (byte[])chipSerialNumber.Clone();
            try
            {
                // The wrapper fills the field through out, and the null check after it is what
                // signals a failed read. A failed read leaves the field null, so the next call
                // tries the card again.
                IDCardWrapper.GetChipSerialNumber(reader.CardHandle, out chipSerialNumber);
                if (chipSerialNumber == null) throw new Exceptions.MiddlewareException("can not read chip serial number.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                // MiddlewareException passes through unchanged; any other exception is wrapped.
                // The getters below follow the same pattern.
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return chipSerialNumber;
        }

        /// <summary>
        /// Read the issuer serial number, if called before read the issuer serial number from the issuerSerialNumber field.
        /// </summary>
        /// <returns>8 bytes card serial number.</returns>
        public byte[] GetIssuerSerialNumber()
        {
            if (issuerSerialNumber != null) return (byte[])issuerSerialNumber.Clone();
            try
            {
                IDCardWrapper.GetIssuerSerialNumber(reader.CardHandle, out issuerSerialNumber);
                if (issuerSerialNumber == null) throw new Exceptions.MiddlewareException("can not read issuer serial number.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return issuerSerialNumber;
        }

        /// <summary>
        /// Read the issuer reference number, if called before read the issuer reference number from the issuerReferenceNumber field.
        /// </summary>
        /// <returns>8 bytes issuer reference number.</returns>
        public byte[] GetIssuerReferenceNumber()
        {
            if (issuerReferenceNumber != null) return (byte[])issuerReferenceNumber.Clone();
            try
            {
                IDCardWrapper.GetIssuerReferenceNumber(reader.CardHandle, out issuerReferenceNumber);
                if (issuerReferenceNumber == null) throw new Exceptions.MiddlewareException("can not read issuer reference number.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return issuerReferenceNumber;
        }

        /// <summary>
        /// Read CPLC tag 0101, if called before read from the cplc0101 field.
        /// </summary>
        /// <returns>2 bytes CPLC tag 0101.</returns>
        public byte[] GetCPLC0101()
        {
            if (cplc0101 != null) return (byte[])cplc0101.Clone();
            try
            {
                IDCardWrapper.GetCPLC0101(reader.CardHandle, out cplc0101);
                if (cplc0101 == null) throw new Exceptions.MiddlewareException("can not read cplc tag 0101.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return cplc0101;
        }

        /// <summary>
        /// Read CPLC tag 9f7f, if called before read from the cplc9F7F field.
        /// </summary>
        /// <returns>2 bytes CPLC tag 9f7f.</returns>
        public byte[] GetCPLC9F7F()
        {
            if (cplc9F7F != null) return (byte[])cplc9F7F.Clone();
            try
            {
                //Should Avoid in old cards id 72k/84k
                IDCardWrapper.GetCPLC9F7F(reader.CardHandle, out cplc9F7F);
                if (cplc9F7F == null) throw new Exceptions.MiddlewareException("can not read cplc tag 9f 7f.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return cplc9F7F;
        }

        /// <summary>
        /// Read MOC Serial number, if called before the value will be return from mocSerialNumber field.
        /// </summary>
        /// <returns>return byte array of 8 bytes MOC serial number.</returns>
        public byte[] GetMOCSerialNumber()
        {
            // MatchOnCard sends this value to the server during MOC mutual authentication.
            if (mocSerialNumber != null) return (byte[])mocSerialNumber.Clone();
            try
            {
                IDCardWrapper.GetMOCSerialNumber(reader.CardHandle, out mocSerialNumber);
                if (mocSerialNumber == null) throw new Exceptions.MiddlewareException("can not read MOC applet serial number.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return mocSerialNumber;
        }

        /// <summary>
        /// Read MOC applet state, if called before the value will be return from mocAppletState field.
        /// </summary>
        /// <returns>0 the card is not activated, 1 card is locked, 3 the card is activated.</returns>
        public byte[] GetMOCAppletState()
        {
            // The state is returned as the raw bytes the card gives; the values listed in the
            // summary are not checked here.
            if (mocAppletState != null) return (byte[])mocAppletState.Clone();
            try
            {
                IDCardWrapper.GetMOCAppletState(reader.CardHandle, out mocAppletState);
                if (mocAppletState == null) throw new Exceptions.MiddlewareException("can not read moc applet state.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return mocAppletState;
        }

        /// <summary>
        /// Read maximum number of failures for On Card matching, if called before the value will be return from maxFailedMatch field.
        /// </summary>
        /// <returns>Max failures number.</returns>
        public byte[] GetMaxFailedMatch()
        {
            if (maxFailedMatch != null) return (byte[])maxFailedMatch.Clone();
            try
            {
                IDCardWrapper.GetMaxFailedMatch(reader.CardHandle, out maxFailedMatch);
                if (maxFailedMatch == null) throw new Exceptions.MiddlewareException("can not read max failed match.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return maxFailedMatch;
        }

        /// <summary>
        /// Read Biometrics algorithm version used in MOC applet.
        /// </summary>
        /// <returns>return the algorithm version, first returned bytes is algorithm version,second is version date.</returns>
        public byte[] GetMOCAlgorithmVersion()
        {
            if (mocAlgorithmVersion != null) return (byte[])mocAlgorithmVersion.Clone();
            try
            {
                IDCardWrapper.GetMOCAlgorithmVersion(reader.CardHandle, out mocAlgorithmVersion);
                if (mocAlgorithmVersion == null) throw new Exceptions.MiddlewareException("can not read MOC application algorithm version.");
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return mocAlgorithmVersion;
        }

        /// <summary>
        /// Read Card ChipOS version.
        /// </summary>
        /// <returns>return the card chipos version.</returns>
        public int GetCardVersion()
        {
            // Zero doubles as not read yet, so a card that reports version 0 is asked again on
            // every call. PkiAuthenticate and PkiResetPIN branch on this value, treating 1 and 2
            // specially.
            if (cardVersion != 0) return cardVersion;
            try
            {
                int res = IDCardWrapper.GetCardVersion(reader.CardHandle, out cardVersion);
                // Unlike the byte getters, failure here is signalled by a negative return code
                // rather than by a null output.
                if (res < 0) throw new Exceptions.MiddlewareException(res);
            }
            catch (Exceptions.MiddlewareException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                throw new Exceptions.MiddlewareException(e);
            }
            return cardVersion;
        }
    }
}
