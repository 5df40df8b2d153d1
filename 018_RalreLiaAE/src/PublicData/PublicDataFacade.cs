/*
 * Forwards public-data reads, genuineness checks and updates for one reader's card handle to
 * IDCardWrapper, and reports failures as MiddlewareException. Read results are cached in two
 * fields: publicData serves ReadPublicData, and publicDataEx is shared by the three extended
 * reads. Because of that shared cache, a contactless read made after ReadPublicDataEx returns the
 * earlier object unless refresh is true, whatever flags or card numbers it is given. Updates leave
 * both caches untouched, so read again with refresh true to see written data.
 */
using System;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.PublicData
{
    /// <summary>
    /// Main facade class to access public data applets ressource 
    /// </summary>
    public class PublicDataFacade
    {
        /// <summary>
        /// Pass one of these two IDs as addressFileID to UpdateAddress.
        /// </summary>
        public static readonly byte HOME_ADDRESS_FILE_ID = 0x02;
        public static readonly byte WORK_ADDRESS_FILE_ID = 0x03;


        /// <summary>
        /// CardHandle is read from the reader at each call rather than copied at construction.
        /// </summary>
        private PCSCReader reader;

        private CardHolderPublicData publicData;

        private CardHolderPublicDataEx publicDataEx;

        public PublicDataFacade(PCSCReader reader)
        {
            this.reader = reader;
        }

        /// <summary>
        /// With refresh false, any cached object is returned even if the flags differ from those of
        /// the call that filled it. MiddlewareException passes through unchanged; any other
        /// exception is wrapped in one.
        /// </summary>
        public CardHolderPublicData ReadPublicData(bool refresh, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation)
        {
            try
            {
                if (refresh)
                {
                    this.publicData = null;
                }

                if (publicData != null)
                    return publicData;

                IDCardWrapper.ReadPublicData(reader.CardHandle, out publicData, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation);
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }

            return publicData;
        }

        /// <summary>
        /// Shares the publicDataEx cache with ReadPublicDataEx and
        /// ReadPublicDataContactlessWithMRZData, so refresh must be true to read with new card
        /// number, birth date or expiry values.
        /// </summary>
        public CardHolderPublicDataEx ReadPublicDataContactless(byte[] CardNumber, byte[] DateOfBirth, byte[] ExpiryDate, bool refresh, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, Boolean ReadSignatureImage, Boolean ReadAddress)
        {
            try
            {
                if (refresh)
                {
                    this.publicDataEx = null;
                }

                if (publicDataEx != null)
                    return publicDataEx;

                IDCardWrapper.ReadPublicDataContactless(reader.CardHandle, CardNumber, DateOfBirth, ExpiryDate, out publicDataEx, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Data, ReadSignatureImage, ReadAddress);
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }

            return publicDataEx;
        }
        /// <summary>
        /// Only MiddlewareException is caught here, so any other exception reaches the caller as
        /// thrown instead of being wrapped.
        /// </summary>
        public CardHolderPublicDataEx ReadPublicDataContactlessWithMRZData(byte[] MRZData, bool refresh, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation, bool ReadV2Data, Boolean ReadSignatureImage, Boolean ReadAddress)
        {
            try
            {
                if (refresh)
                {
                    this.publicDataEx = null;
                }

                if (publicDataEx != null)
                    return publicDataEx;

                IDCardWrapper.ReadPublicDataContactlessWithMRZData(reader.CardHandle, MRZData, out publicDataEx, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Data, ReadSignatureImage, ReadAddress);
            }
            catch (MiddlewareException me)
            {
                throw me;
            }

            return publicDataEx;
        }


        public CardHolderPublicDataEx ReadPublicDataEx(bool refresh, bool ReadPhotography, bool ReadNonModifiableData, bool ReadModifiableData, bool SignatureValidation,bool ReadV2Fields, Boolean ReadSignatureImage, Boolean ReadAddress)
        {
            try
            {
                if (refresh)
                {
                    this.publicDataEx = null;
                }

                if (publicDataEx != null)
                    return publicDataEx;

                IDCardWrapper.ReadPublicDataEx(reader.CardHandle, out publicDataEx, ReadPhotography, ReadNonModifiableData, ReadModifiableData, SignatureValidation, ReadV2Fields,ReadSignatureImage, ReadAddress);
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }

            return publicDataEx;
        }

        /// <summary>
        /// Never returns false: it returns true for a zero or positive code and throws otherwise.
        /// The blocked code is tested first, then three codes map to CardNotGenuineException, and
        /// any other negative code gives a plain MiddlewareException. For example, a return code of
        /// 1 yields true.
        /// </summary>
        public bool IsCardGenuine()
        {
            try
            {
                int retCode = IDCardWrapper.IsCardGenuine(reader.CardHandle);
                if (retCode == ErrorCodes.E_ID_APPLICATION_BLOCKED) // Card Blocked
                {
                    throw new IDApplicationBlockedException(retCode);
                } else if (retCode == ErrorCodes.E_SM_CARD_NOT_GENUINE || retCode == ErrorCodes.E_ID_APPLICATION_VERIFY_CIPHERED_PIN || retCode == ErrorCodes.E_CHECK_CRYCKS_FAILED) {
                    throw new CardNotGenuineException(retCode);
                } else if (retCode < 0)
                {
                    throw new MiddlewareException(retCode);
                }

                    return true;
                }
                catch (MiddlewareException me)
                {
                    throw me;
                }
                catch (Exception e)
                {
                    throw new MiddlewareException(e);
                }
            }

        /// <summary>
        /// Same mapping as IsCardGenuine, except that E_CHECK_CRYCKS_FAILED is not mapped to
        /// CardNotGenuineException here, so that code reaches the generic branches.
        /// </summary>
        public bool IsCardGenuineEx()
        {
            try
            {
                int retCode = IDCardWrapper.IsCardGenuineEx(reader.CardHandle);
                if (retCode == ErrorCodes.E_ID_APPLICATION_BLOCKED) // Card Blocked
                {
                    throw new IDApplicationBlockedException(retCode);
                }
                else if (retCode == ErrorCodes.E_SM_CARD_NOT_GENUINE || retCode == ErrorCodes.E_ID_APPLICATION_VERIFY_CIPHERED_PIN)
                {
                    throw new CardNotGenuineException(retCode);
                }
                else if (retCode < 0)
                {
                    throw new MiddlewareException(retCode);
                }

                return true;
            }
            catch (MiddlewareException me)
            {
                throw me;
            }
            catch (Exception e)
            {
                throw new MiddlewareException(e);
            }
        }

        /// <summary>
        /// Has no try block, so exceptions from the wrapper propagate unwrapped. Only negative
        /// codes count as failure.
        /// </summary>
        public void UpdateModifiableData(byte[] dataFile)
        {
            int retCode = IDCardWrapper.UpdateModifiablePublicData(reader.CardHandle, dataFile);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }                        
        }

        /// <summary>
        /// addressFileID is expected to be HOME_ADDRESS_FILE_ID or WORK_ADDRESS_FILE_ID. The cached
        /// read results are not invalidated by this update.
        /// </summary>
        public void UpdateAddress(byte addressFileID, byte[] addressFile)
        {
            int retCode = IDCardWrapper.UpdateAdress(reader.CardHandle, addressFileID, addressFile);
            if (retCode < 0)
            {
                throw new MiddlewareException(retCode);
            }  
        }


    }
}
