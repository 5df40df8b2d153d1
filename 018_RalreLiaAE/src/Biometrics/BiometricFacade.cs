/*
 * Gives one card reader's fingerprint operations two paths. For match-on-card,
 * ReadBiometricInfoTemplates loads the card's two BITs into firstBit and secondBit. A caller then
 * passes one of them to MatchOnCard, together with a template converted from a captured image. For
 * match-off-card, ReadFingerprints or one of the contactless reads loads the card's two templates.
 * MatchOffCard then picks the template whose finger index equals the probe's and scores the pair
 * through Match. The facade is cached per reader, so the loaded BITs and templates persist between
 * calls until they are read again.
 */
using System;
using RalreLia.AE.Biometrics.Exceptions;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;


namespace RalreLia.AE.Biometrics
{
    /// <summary>
    /// The central class to all biometric functions.
    /// This class provides all interface for almost all aspects of biometric functions that includes reading BITs,
    /// converting BITs, performing Match-On-Card and Match-Off-Card.
    /// </summary>
    public class BiometricFacade
    {


        // reader and related information
        private PCSCReader reader = null;

        // the fingerprint information objects of the holder read on card
        private BIT firstBit = null;
        /// <summary>
        /// firstBit and secondBit are written only by ReadBiometricInfoTemplates, through the out
        /// parameters of the native call, and stay null until then.
        /// </summary>
        private BIT secondBit = null;

        // holds the templates of the holder's fingerprints
        private FTP_Template firstTemplate = null;
        /// <summary>
        /// firstTemplate and secondTemplate are filled only by ReadFingerprints and the two
        /// contactless reads; MatchOffCard depends on them.
        /// </summary>
        private FTP_Template secondTemplate = null;

        /// <summary>
        /// empty BiometricFacade constructor
        /// </summary>
        public BiometricFacade()
        {
        }

        /// <summary>
        /// BiometricFacade constructor
        /// </summary>
        /// <param name="reader">the card reader</param>
        public BiometricFacade(PCSCReader reader)
        {
            // The empty constructor leaves reader null. ConvertImage, ConvertBmpImage and Match
            // still work without a reader, but every call that touches reader.CardHandle fails.
            this.reader = reader;
        }

        /// <summary>
        /// read fingerprint information (BIT) from card and stores them in the BITs.
        /// </summary>
        public void ReadBiometricInfoTemplates()
        {
            // read the biometric information from card                    
            try
            {
                // A negative status is a failure. Any other exception, including one caused by a
                // null reader, is wrapped in a MiddlewareException.
                if (IDCardWrapper.GetMOCBiometricInformationTemplate(reader.CardHandle, out firstBit, out secondBit) < 0)
                {
                    throw new MiddlewareException("Can not read a fingerprint on card."); 
                }                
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
        /// convert a captured fingerprint to one of the templates that can be used in matching BITs
        /// </summary>
        /// <param name="FormatType">defines BT_MAT_BIO_GENERIC, BT_MAT_BIO_CUSTOM</param>
        /// <param name="Image">the captured fingerprint image</param>
        /// <returns>template of the converted fingerprint</returns>
        public FTP_Template ConvertImage(FTP_Image Image, int FormatType)
        {
            try
            {
                // A null image is answered with null rather than an exception, so callers must
                // check the result.
                if (Image == null)
                {
                    return null;
                }
                FTP_Template srcTemplate = new FTP_Template();
                srcTemplate.Format = FormatType;
                // Failure means either a negative status or a null template. Whatever goes wrong,
                // the caller receives a MiddlewareException or one derived from it. No finger
                // index is assigned here, unlike ConvertBmpImage.
                if (IDCardWrapper.ConvertImage(Image, FormatType, out srcTemplate) < 0)
                {
                    throw new ImageConversionException("Image conversion to internal template failed");
                }
                if (srcTemplate == null)
                {
                    throw new ImageConversionException("Template Converted is null");
                }
                return srcTemplate;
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

        public FTP_Template ConvertBmpImage(byte[] bmp, int fingerIndex, int FormatType)
        {
            try
            {
                // Null and zero-length input both return null.
                if (bmp == null || bmp.Length == 0)
                {
                    return null;
                }
                FTP_Template srcTemplate = new FTP_Template();
                srcTemplate.Format = FormatType;
                if (IDCardWrapper.ConvertBmpImage(bmp, FormatType, out srcTemplate) < 0)
                {
                    throw new ImageConversionException("BMP image conversion to internal template failed");
                }
                if (srcTemplate == null)
                {
                    throw new ImageConversionException("Template Converted is null");
                }
                // The index is stamped after conversion because MatchOffCard selects the stored
                // template by FingerIndex; a template with an index that matches neither stored
                // template throws there instead of being scored.
                srcTemplate.FingerIndex = fingerIndex;
                return srcTemplate;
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
        /// perform a match-on-card
        /// </summary>
        /// <param name="bit">a BIT (fingerprint information) which holds a captured fingerprint</param>
        /// <param name="template">a BIT (fingerprint information) which holds the stored template on this card</param>
        /// <returns>true if the match succeeds; otherwise false</returns>
        public Boolean MatchOnCard(BIT bit, FTP_Template template)
        {
            // Both arguments are required; the BITs come from ReadBiometricInfoTemplates through
            // FirstBit and SecondBit.
            if (bit == null || template == null)
            {
                throw new MiddlewareException("BIT and Template parameters can not be empty.");
            }
            try
            {
                // Only a native result of 0 counts as success and returns true. Any other value,
                // for example 2, is thrown as an OnCardMatchingException carrying 2, so this
                // method never returns false.
                long remainingMatches = IDCardWrapper.MatchOnCard(reader.CardHandle, bit, template);
                if (remainingMatches != 0)
                {                        
                    throw new OnCardMatchingException("Oncard matching failed, remaning match try is: " + remainingMatches, (int) remainingMatches);
                }
                return true;
            }
            catch (OnCardMatchingException mme)
            {
                throw mme;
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
        /// perform a match-off-card
        /// </summary>
        /// <param name="template">the captured fingerprint template to be matched with the stored fingerprint </param>
        /// <returns>the matching score</returns>
        public int MatchOffCard(FTP_Template template)
        {            
            // At least one template must have been loaded by a read method. The template argument
            // itself is required, because its FingerIndex is read directly.
            if (firstTemplate == null && secondTemplate == null)
            {
                throw new MiddlewareException("BITs are empty, read fingerprint first");
            }
           
            // Example: with firstTemplate at index 2 and secondTemplate at index 7, a probe with
            // index 7 fails this test and is scored against secondTemplate. A probe with index 3
            // matches neither and throws "Invalid finger indexes".
            if (firstTemplate != null && template.FingerIndex == firstTemplate.FingerIndex)
            {
                return Match(template, firstTemplate);
            }
            else
            {
                if (secondTemplate != null && template.FingerIndex == secondTemplate.FingerIndex)
                {
                    return Match(template, secondTemplate);
                }
                throw new MiddlewareException("Invalid finger indexes");
            }                 
        }

        /// <summary>
        /// perform a match-off-card
        /// </summary>
        /// <param name="template1">internal template of the Fingerprint </param>
        /// <param name="template2">external template of the Fingerprint </param>
        /// <returns>the matching score</returns>
        public int Match(FTP_Template template1, FTP_Template template2)
        {
            try
            {
                // The score is returned exactly as the wrapper computed it; no threshold is
                // applied here, so the caller decides what counts as a match.
                int matchingScore = IDCardWrapper.Match(template1, template2);
                return matchingScore;
            }
            catch (OffCardMatchingException mme)
            {
                throw mme;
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
        /// Read the fingerprint templates (BIT) from card
        /// </summary>
        /// <param name="IDAuhtenticated">
        /// true if the card or holder has performed authentication before
        /// false if authentication need be complete</param>
        /// <returns>SUCCESS if the operation is success</returns>
        /// <exception cref="MiddlewareException">any field is required but not present</exception>
        /// <exception cref="CertificateParsingException">card certificate data is corrupt</exception>
        /// <exception cref="ImageConversionException">can not convert JPEG2000 image to BMP</exception>
        public int ReadFingerprints(Boolean IDAuhtenticated)
        {
            int result;
            // Unless the caller has already authenticated, the card's genuineness is checked
            // first, and a negative result stops the call before any fingerprint data is
            // requested.
            if (!IDAuhtenticated)
            {
                result = IDCardWrapper.IsCardGenuine(reader.CardHandle);
                if (result < 0)
                {
                    throw new MiddlewareException(result);
                }
            }
            // The out parameters write straight into the template fields used by MatchOffCard,
            // replacing any earlier ones.
            result = IDCardWrapper.ReadFingerprints(reader.CardHandle, out this.firstTemplate, out this.secondTemplate);
            if (result < 0)
            {
                // Read errors are mapped through ErrorCodes.GetMiddlewareException, whereas the
                // genuineness failure above uses the plain constructor.
                throw ErrorCodes.GetMiddlewareException(result);
            }
            return result;
        }

        /// <summary>
        /// Read the fingerprint templates (BIT) from card
        /// if Key Establishment is not set, the method automatically invokes card authentication
        /// </summary>    
        /// <returns>SUCCESS if the operation is success</returns>
        /// <exception cref="MiddlewareException">any field is required but not present</exception>
        /// <exception cref="CertificateParsingException">card certificate data is corrupt</exception>
        /// <exception cref="ImageConversionException">can not convert JPEG2000 image to BMP</exception>
        public int ReadFingerprints()
        {
            // The parameterless form always runs the genuineness check.
            return ReadFingerprints(false);
        }

        /// <summary>
        /// read the fingerprint binary data from the card, no processing is done on the binary data
        /// </summary>
        /// <param name="IDAuhtenticated">
        /// true if the card or holder has performed authentication before
        /// false if authentication need be complete</param>
        /// <returns>Binary stream of both fingers. User is responsible of parsing this data based on Card Specifications</returns>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public byte[] ReadFingerprintsBinaryData(Boolean IDAuhtenticated)
        {
            int result;
            if (!IDAuhtenticated)
            {
                result = IDCardWrapper.IsCardGenuine(reader.CardHandle);
                if (result < 0)
                {
                    throw new MiddlewareException(result);
                }
            }
            byte[] biometricData;
            result = IDCardWrapper.ReadFingerprintsBinaryData(reader.CardHandle, out biometricData);
            // Success is judged by whether any bytes came back, not by the status; the status only
            // supplies the error code for the exception. The bytes are returned raw and are not
            // stored in this facade.
            if (biometricData == null || biometricData.Length == 0)
            {
                throw new MiddlewareException(result);
            }
            return biometricData;
        }

        /// <summary>       
        /// read the fingerprint binary data from the card, no processing is done on the binary data.
        /// If the Key Establishment is not set, the method automatically invokes card authentication
        /// </summary>        
        /// <returns>Binary stream of both fingers. User is responsible of parsing this data based on Card Specifications</returns>
        /// <exception cref="MiddlewareException">accepts the error code from the card</exception>
        public byte[] ReadFingerprintsBinaryData()
        {
            return ReadFingerprintsBinaryData(false);
        }
        /// <summary>
        /// This methods attempts to extract the fingerprints data from the ID card in contactless mode. 
        /// Biometric SAC PACE protocol is used to authenticate the reader to the card.
        /// </summary>
        ///<param name="CardNumber">Card number in the range of 00000000000 to 99999999999 </param>
        ///<param name="DateOfBirth">Date of Birth yymmdd</param>
        ///<param name="ExpiryDate">Expiry Date yymmdd </param>
        ///<returns>SUCCESS if the operation was successfull</returns>
        ///<exception cref="MiddlewareException">accepts the error code from the card</exception>  
        public int readFingerprintsContactless(byte[] CardNumber, byte[] DateOfBirth, byte[] ExpiryDate)
        {

            // No genuineness check runs here. The card number, birth date and expiry date go to
            // the wrapper for the contactless access protocol. On success the same template fields
            // as ReadFingerprints are filled, so MatchOffCard works afterwards.
            int result = IDCardWrapper.ReadFingerprintsContactless(reader.CardHandle, CardNumber, DateOfBirth, ExpiryDate, out this.firstTemplate, out this.secondTemplate);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
            return result;
        }
        /// <summary>
        /// Same as readFingerprintsContactless just passing the MRZ concatenated data
        /// </summary>
        /// <param name="MRZData">MRZ Data consisting of Passport Number, Date of Birth, Expiry Date</param>
        /// <returns>SUCCESS if the operation was successfull</returns>
        public int readFingerprintsContactlessWithMRZData(byte[] MRZData)
        {
            // Takes the same three values already concatenated into one buffer; the results land
            // in the same template fields.
            int result = IDCardWrapper.ReadFingerprintsContactlessWithMRZData(reader.CardHandle, MRZData, out this.firstTemplate, out this.secondTemplate);
            if (result < 0)
            {
                throw new MiddlewareException(result);
            }
            return result;
        }

        #region proerties

        /// <summary>
        /// Gets the first fingerprint BIT that holds the first captured fingerprint data
        /// </summary>
        /// <value>fist fingerprint BIT</value>
        public BIT FirstBit
        {
            get
            {
                // Null until ReadBiometricInfoTemplates has run, and unaffected by
                // ReadFingerprints or the contactless reads.
                return firstBit;
            }
            
        }

       /// <summary>
       /// Gets the second fingerprint BIT that holds the second captured fingerprint data
       /// </summary>
       /// <value>second fingerprint BIT</value>
        public BIT SecondBit
        {
            get
            {
                return secondBit;
            }
            
        }

        /// <summary>
        /// Gets the first fingerprint template that holds the first captured fingerprint data        
        /// </summary>
        /// <value>fist fingerprint template</value>
        public FTP_Template FirstTemplate
        {
            // Null until one of the fingerprint read methods succeeds; replaced by every later
            // read.
            get { return firstTemplate; }
        }

        /// <summary>
        /// Gets the second fingerprint template that holds the second captured fingerprint data
        /// </summary>
        /// <value>second fingerprint template</value>
        public FTP_Template SecondTemplate
        {
            get { return secondTemplate; }
        }

        #endregion
        
    }

}
