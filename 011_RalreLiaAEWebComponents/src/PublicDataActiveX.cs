/*
 * Provides a COM-visible Windows Forms control that reaches an ID card through a PC/SC reader, a
 * fingerprint sensor and a remote secure-messaging service, and returns every result as a string
 * or number. A caller first runs Initialize or InitializeContactless, which opens a reader context
 * and stores the selected card reader in Reader; the read, match and genuineness methods then use
 * that reader, and Disconnect releases it. The read methods store the decoded card contents in
 * PublicData, PublicDataEx or PublicFamilyBook and show any photo in the picture box. The many Get
 * methods afterwards turn one stored field into hex, UTF-8 text, a date string or base64, and
 * return an empty string when nothing is there. The setup, read, match and check methods report
 * success as an empty string and failure as the string form of an error code, so callers test the
 * result before reading fields.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using RalreLia.AE.Utils;
using RalreLia.AE;
using RalreLia.AE.Biometrics;
using RalreLia.AE.Biometrics.Exceptions;
using RalreLia.AE.Exceptions;
using RalreLia.AE.FamilyBookData;
using RalreLia.AE.PublicData;
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.SM.Client;
using PublicDataActiveX.Properties;
using ErrorCodes = RalreLia.AE.Exceptions.ErrorCodes;
using MiddlewareException = RalreLia.AE.Exceptions.MiddlewareException;

namespace RalreLia.AE.WebComponents
{
    /// <summary>
    /// Exposed to COM with no automatically generated class interface, so COM clients reach it only
    /// through the interfaces it implements, here IExposedMethods. The fixed Guid is the class
    /// identity that COM registrations refer to, so changing it breaks existing registrations. As a
    /// UserControl it can be hosted visually, and its only child control is the photo box.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("A4B3BB86-4A99-3BAE-B211-DB93E8BA008B")]
    public class PublicDataActiveX : UserControl, IExposedMethods
    {
        /// <summary>
        /// Created with the control and reused by Initialize, InitializeContactless and Disconnect;
        /// it holds the reader context and the list of discovered readers from which Reader is
        /// chosen.
        /// </summary>
        private ReaderManagement ReadersMgt = new ReaderManagement();

        /// <summary>
        /// Snapshot from the last ReadPublicData. The four public-data read methods keep at most
        /// one of PublicData and PublicDataEx non-null: each sets its own field and clears the
        /// other. If the facade call throws, neither field changes, so getters keep showing the
        /// previous read.
        /// </summary>
        private CardHolderPublicData PublicData;
        /// <summary>
        /// Snapshot from ReadPublicDataEx or either contactless read; it carries the extended
        /// fields, the two address blocks and the signature image, which only the PublicDataEx
        /// getters read.
        /// </summary>
        private CardHolderPublicDataEx PublicDataEx;
        /// <summary>
        /// Family-book contents from ReadFamilyBookData. This field is independent of the two
        /// public-data snapshots and is kept until the next family-book read assigns it.
        /// </summary>
        private FamilyBookData.FamilyBookData PublicFamilyBook;
        /// <summary>
        /// Card reader chosen by Initialize or InitializeContactless and cleared by Disconnect.
        /// Nearly every card operation dereferences it, so those methods depend on an earlier
        /// initialize; the read methods call Initialize themselves when it is null.
        /// </summary>
        private PCSCReader Reader;
        /// <summary>
        /// Secure-messaging client, replaced by a new client for the given address on each match or
        /// genuineness call.
        /// </summary>
        private SecureMessagingClient client;
        /// <summary>
        /// Last image returned by CaptureImage, kept so GetImageWidth and GetImageHeight can report
        /// its size after the pixels have gone back to the caller as base64.
        /// </summary>
        private FTP_Image capturedImage;
        /// <summary>
        /// Designer container checked in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Picture box that shows the photo decoded by the read methods; InitializeComponent
        /// creates it with a placeholder image.
        /// </summary>
        private PictureBox photography;

        public PublicDataActiveX()
        {
            // Builds the picture box and sizes the control; no reader work happens until
            // Initialize or a read method runs.
            InitializeComponent();
        }

        /// <summary>
        /// Opens a reader context, discovers readers and selects the contact ID-card reader into
        /// Reader. It returns an empty string on success. With no readers at all it returns
        /// E_NO_PCSC_READERS, and with readers but none selectable it returns E_NO_CARDS_PRESENT.
        /// </summary>
        [ComVisible(true)]
        public string Initialize()
        {
            try
            {
                // The context must exist before discovery, and discovery must fill Readers before
                // a reader can be selected, so these three calls keep this order.
                ReadersMgt.EstablishContext();
                ReadersMgt.DiscoverReaders();
                // A null list and an empty list both mean no reader, so selection is not
                // attempted.
                if (ReadersMgt.Readers == null || ReadersMgt.Readers.Length == 0)
                {
                    return (Exceptions.ErrorCodes.E_NO_PCSC_READERS).ToString();
                }
                // Reader is overwritten here. If selection returns null, Reader stays null, and
                // the read methods will call Initialize again on their next use.
                Reader = ReadersMgt.SelectIDCardReader();
                if (Reader == null)
                {
                    return (Exceptions.ErrorCodes.E_NO_CARDS_PRESENT).ToString();
                }
            }
            catch (Exceptions.MiddlewareException e)
            {
                // Library failures carry their own code, which is passed through unchanged as
                // text.
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                // Any other exception becomes the generic unknown-error code, so unexpected
                // failures of every kind look the same to the caller.
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            // An empty string is the success value shared by the setup, read, match and check
            // methods.
            return "";
        }

        /// <summary>
        /// Runs the same sequence as Initialize but selects the contactless ID-card reader. Both
        /// methods share ReadersMgt and Reader, so whichever initialize ran last decides which
        /// reader later calls use.
        /// </summary>
        [ComVisible(true)]
        public string InitializeContactless()
        {
            try
            {
                ReadersMgt.EstablishContext();
                ReadersMgt.DiscoverReaders();
                if (ReadersMgt.Readers == null || ReadersMgt.Readers.Length == 0)
                {
                    return (Exceptions.ErrorCodes.E_NO_PCSC_READERS).ToString();
                }
                // Only this selection call differs from Initialize; the error mapping is the same.
                Reader = ReadersMgt.SelectIDCardContactlessReader();
                if (Reader == null)
                {
                    return (Exceptions.ErrorCodes.E_NO_CARDS_PRESENT).ToString();
                }
            }
            catch (Exceptions.MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Disconnects the readers, closes the context and forgets Reader. After this, a read
        /// method calls Initialize again because Reader is null.
        /// </summary>
        [ComVisible(true)]
        public string Disconnect()
        {
            try
            {
                // Readers are disconnected before the context they belong to is closed.
                ReadersMgt.DisconnectAllReaders();
                ReadersMgt.CloseContext();
                // Cleared only after both calls succeed; if either throws, Reader keeps its old
                // value and the error code is returned.
                Reader = null;
            }
            catch (Exceptions.MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Checks a base64 fingerprint template against the card through the remote service at
        /// address. fingerIndex is copied into the template unchanged. The format is fixed to
        /// ISO_19794_CS, the same format ConvertImage and CaptureAndConvert produce, so their
        /// output can be passed straight in as fingerprint.
        /// </summary>
        public string MatchOffCard(string address, int fingerIndex, string fingerprint)
        {
            try
            {
                // The caller's base64 text, for example the string CaptureAndConvert returned,
                // becomes the raw template bytes.
                byte[] fingerprintByteArray = System.Convert.FromBase64String(fingerprint);

                FTP_Template fp_template = new FTP_Template();
                fp_template.FingerIndex = fingerIndex;
                fp_template.Format = FormatType.ISO_19794_CS.Format;
                fp_template.Fingerprint = fingerprintByteArray;

                // A new client for the given address is built on each call and also replaces the
                // client field.
                client = new JSONSecureMessagingClient(address);
                // The match runs against the card in Reader, so a reader must have been selected
                // first.
                SecureMessagingActions sma = new SecureMessagingActions(Reader);
                sma.MatchOffCard(client, fp_template); // if it doesn't throw an exception, it is OK

                return "";
            }
            catch (MiddlewareException e)
            {
                // Only MiddlewareException is turned into a code string in this overload.
                return (e.Code).ToString();
            }
        }

        /// <summary>
        /// Performs a match without a caller-supplied template. It reads the card's biometric
        /// templates, captures the finger named by the first card template, converts the image and
        /// sends the result through the same secure-messaging match as the other overload.
        /// </summary>
        public string MatchOffCard(string address)
        {
            try
            {
                // read fp templates from card
                Reader.GetBiometricFacade().ReadBiometricInfoTemplates();
                // Only the first template slot chooses the finger. For example, if that slot holds
                // finger index 7, the sensor is asked for finger 7.
                BIT bitTemplate = Reader.GetBiometricFacade().FirstBit;

                // scan the selected finger
                SensorDevice sensor = new SensorDevice();
                // Uses a sensor built with its default constructor and passes no timeout, unlike
                // CaptureImage, which takes a sensor id and a timeout.
                FTP_Image fingerprintImage = sensor.CaptureImage(bitTemplate.FingerIndex);
                // Conversion produces the ISO_19794_CS template format that the remote match
                // expects.
                FTP_Template convertedTemplate = Reader.GetBiometricFacade().ConvertImage(fingerprintImage, FormatType.ISO_19794_CS.Format);

                // then call function MatchOffCard with the converted template
                client = new JSONSecureMessagingClient(address);
                SecureMessagingActions sma = new SecureMessagingActions(Reader);
                // Same remote match as the template overload, now with the template that was just
                // captured and converted.
                sma.MatchOffCard(client, convertedTemplate);

                return "";
            }
            catch (ImageConversionException)
            {
                // A failed image-to-template conversion gets its own code, so callers can tell it
                // apart from card or service failures.
                return (Exceptions.ErrorCodes.E_BIOMETRICS_CONVERSION).ToString();
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
        }

        /// <summary>
        /// Asks the remote service at address whether the card in Reader is genuine and returns the
        /// raw answer. Exceptions are not caught here; CheckCardGenuine wraps this call and turns a
        /// MiddlewareException into a code.
        /// </summary>
        public bool IsCardGenuine(string address)
        {
            // Each call builds a new client for the address and stores it in the client field.
            client = new JSONSecureMessagingClient(address);
            SecureMessagingActions sma = new SecureMessagingActions(Reader);
            bool isGenuine = sma.IsCardGenuine(client);
            return isGenuine;
        }


        /// <summary>
        /// String form of IsCardGenuine. It returns an empty string when the card is genuine,
        /// E_REMOTE_SM_ADDRESS_EMPTY for a null or empty address, E_SM_CARD_NOT_GENUINE for a false
        /// answer, or the code of a MiddlewareException.
        /// </summary>
        public string CheckCardGenuine(string address)
        {
            try
            {
                // Checked before any client is built, so an empty address never reaches the
                // messaging client.
                if (address == null || address.Length == 0)
                {
                    return (Exceptions.ErrorCodes.E_REMOTE_SM_ADDRESS_EMPTY).ToString();
                }

                // Delegates to IsCardGenuine; any MiddlewareException it raises lands in this
                // method's catch.
                if (!IsCardGenuine(address))
                {
                    return (Exceptions.ErrorCodes.E_SM_CARD_NOT_GENUINE).ToString();
                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }

            return "";
        }

        /// <summary>
        /// Same contract as CheckCardGenuine, but it calls IsCardGenuineEx on the actions object
        /// instead of going through IsCardGenuine.
        /// </summary>
        public string CheckCardGenuineEx(string address)
        {
            try
            {
                if (address == null || address.Length == 0)
                {
                    return (Exceptions.ErrorCodes.E_REMOTE_SM_ADDRESS_EMPTY).ToString();
                }

                // Builds its own client here because IsCardGenuine would call the other
                // genuineness check.
                client = new JSONSecureMessagingClient(address);
                SecureMessagingActions sma = new SecureMessagingActions(Reader);
                var result = sma.IsCardGenuineEx(client);
                if (result)
                {
                    return "";
                }
                // Throwing inside the try sends the not-genuine case through the same catch as
                // library failures, so both paths return a code string in one way.
                throw new MiddlewareException(Exceptions.ErrorCodes.E_SM_CARD_NOT_GENUINE);
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
        }

        /// <summary>
        /// Reads public data from the card using five options passed as strings. An option is on
        /// only when its string equals "true" in any letter case, so "1" or "yes" leave it off. On
        /// success the snapshot goes into PublicData, the extended snapshot is cleared and any
        /// photo is shown.
        /// </summary>
        public string ReadPublicData(string sRefresh, string sReadPhotography, string sReadNonModifiableData, string sReadModifiableData,
                                     string sSignatureValidation)
        {
            try
            {
                // Lazy initialization. The string Initialize returns is discarded, so if
                // Initialize leaves Reader null, the next line throws and the general catch below
                // reports E_UNKNOWN_ERROR.
                if (Reader == null) // if InitializeReader has not been called yet
                    Initialize();

                // If this call throws, neither snapshot field is touched, so getters go on
                // returning data from the previous read.
                PublicData = Reader.GetPublicDataFacade().ReadPublicData(StringToBoolean(sRefresh), StringToBoolean(sReadPhotography),
                        StringToBoolean(sReadNonModifiableData), StringToBoolean(sReadModifiableData), StringToBoolean(sSignatureValidation));
                // Clearing the extended snapshot stops getters that fall back to PublicDataEx from
                // returning fields of an older extended read.
                PublicDataEx = null;

                // A null result counts as failure even though nothing was thrown; both snapshots
                // are null at this point, so every public-data getter returns an empty string.
                if (PublicData == null)
                {
                    return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
                }

                //display the photography
                if (PublicData.Photography != null)
                {
                    // The stream is left open because a Bitmap built from a stream needs that
                    // stream for as long as the Bitmap lives.
                    MemoryStream ms = new MemoryStream(PublicData.Photography);
                    // Decoding happens here. Photo bytes that are not a supported image format
                    // throw, and the method reports E_UNKNOWN_ERROR even though PublicData has
                    // already been stored.
                    Bitmap originalPicture = new Bitmap(ms);
                    // Replaces the placeholder image shown in the control.
                    this.photography.Image = originalPicture;

                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Extended read with three more options: V2 fields, the holder's signature image and the
        /// address blocks. It fills PublicDataEx, clears PublicData and shows the photo the same
        /// way ReadPublicData does.
        /// </summary>
        public string ReadPublicDataEx(string sRefresh, string sReadPhotography, string sReadNonModifiableData, string sReadModifiableData,
                                     string sSignatureValidation, string sReadV2Fields, string sReadSignatureImage, string sReadAddress)
        {
            try
            {
                if (Reader == null) // if InitializeReader has not been called yet
                    Initialize();

                // The eight flags are all plain booleans, so their order must match the facade's
                // parameter order; the compiler cannot catch two of them being swapped.
                PublicDataEx = Reader.GetPublicDataFacade().ReadPublicDataEx(StringToBoolean(sRefresh), StringToBoolean(sReadPhotography),
                        StringToBoolean(sReadNonModifiableData), StringToBoolean(sReadModifiableData), StringToBoolean(sSignatureValidation),
                        StringToBoolean(sReadV2Fields), StringToBoolean(sReadSignatureImage), StringToBoolean(sReadAddress));
                // The getters test PublicData first, so it must be cleared for them to fall
                // through to this extended snapshot instead of an older basic one.
                PublicData = null;

                // A null result from the facade is reported as E_UNKNOWN_ERROR, with both
                // snapshots left null.
                if (PublicDataEx == null)
                {
                    return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
                }

                //display the photography
                if (PublicDataEx.Photography != null)
                {
                    // Same display path as ReadPublicData, with the stream kept open for the
                    // Bitmap.
                    MemoryStream ms = new MemoryStream(PublicDataEx.Photography);
                    Bitmap originalPicture = new Bitmap(ms);
                    this.photography.Image = originalPicture;
                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Contactless extended read that hands the MRZ text to the facade as ASCII bytes. A null
        /// or empty MRZ returns E_NULL_ARGUMENT before any card call. The result replaces
        /// PublicDataEx exactly as ReadPublicDataEx does.
        /// </summary>
        public string ReadPublicDataContactlessWithMRZData(string MRZData, string sRefresh, string sReadPhotography, string sReadNonModifiableData, string sReadModifiableData,
                                     string sSignatureValidation, string sReadV2Fields, string sReadSignatureImage, string sReadAddress)
        {
            try
            {
                // This fallback calls Initialize, not InitializeContactless, so when Reader is
                // null here, the reader used is the one SelectIDCardReader picks.
                if (Reader == null) // if InitializeReader has not been called yet
                    Initialize();

                // Checked after the lazy initialize, so a missing MRZ still leaves a reader
                // selected.
                if ((MRZData == null) || (MRZData == ""))
                {
                    return (Exceptions.ErrorCodes.E_NULL_ARGUMENT).ToString();
                }

                // Encoding.ASCII replaces each character outside ASCII with '?'. For example,
                // "AB<1" becomes the four bytes 0x41 0x42 0x3C 0x31.
                PublicDataEx = Reader.GetPublicDataFacade().ReadPublicDataContactlessWithMRZData(Encoding.ASCII.GetBytes(MRZData), StringToBoolean(sRefresh), StringToBoolean(sReadPhotography),
                        StringToBoolean(sReadNonModifiableData), StringToBoolean(sReadModifiableData), StringToBoolean(sSignatureValidation),
                        StringToBoolean(sReadV2Fields), StringToBoolean(sReadSignatureImage), StringToBoolean(sReadAddress));
                // PublicData is cleared so that getters reach the new extended snapshot.
                PublicData = null;

                if (PublicDataEx == null)
                {
                    return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
                }

                //display the photography
                if (PublicDataEx.Photography != null)
                {
                    MemoryStream ms = new MemoryStream(PublicDataEx.Photography);
                    Bitmap originalPicture = new Bitmap(ms);
                    this.photography.Image = originalPicture;
                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Contactless extended read keyed by card number, date of birth and expiry date, each
        /// passed as ASCII bytes. All three must be non-null and non-empty, or E_NULL_ARGUMENT is
        /// returned; any further check of their content is left to the facade.
        /// </summary>
        public string ReadPublicDataContactless(string CardNumber, string DateOfBirth, string ExpiryDate, string sRefresh, string sReadPhotography, string sReadNonModifiableData, string sReadModifiableData,
                                     string sSignatureValidation, string sReadV2Fields, string sReadSignatureImage, string sReadAddress)
        {
            try
            {
                if (Reader == null) // if InitializeReader has not been called yet
                    Initialize();

                // Each key is tested for both null and empty. For example, a DateOfBirth of ""
                // fails here even when the other two are filled.
                if ((CardNumber == null) || (CardNumber == "") || (DateOfBirth == null) || (DateOfBirth == "") || (ExpiryDate == null) || (ExpiryDate == ""))
                {
                    return (Exceptions.ErrorCodes.E_NULL_ARGUMENT).ToString();
                }

                // The three keys are converted separately and passed ahead of the eight option
                // flags; the date strings go as written, so their format is whatever the caller
                // supplies.
                PublicDataEx = Reader.GetPublicDataFacade().ReadPublicDataContactless(Encoding.ASCII.GetBytes(CardNumber), Encoding.ASCII.GetBytes(DateOfBirth), Encoding.ASCII.GetBytes(ExpiryDate), StringToBoolean(sRefresh), StringToBoolean(sReadPhotography),
                        StringToBoolean(sReadNonModifiableData), StringToBoolean(sReadModifiableData), StringToBoolean(sSignatureValidation),
                        StringToBoolean(sReadV2Fields), StringToBoolean(sReadSignatureImage), StringToBoolean(sReadAddress));
                // Clears the basic snapshot so the getters' PublicData-first order reaches this
                // result.
                PublicData = null;

                if (PublicDataEx == null)
                {
                    return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
                }

                //display the photography
                if (PublicDataEx.Photography != null)
                {
                    MemoryStream ms = new MemoryStream(PublicDataEx.Photography);
                    Bitmap originalPicture = new Bitmap(ms);
                    this.photography.Image = originalPicture;
                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Reads the family-book data into PublicFamilyBook; only the refresh option applies.
        /// Unlike the public-data reads, it leaves PublicData and PublicDataEx alone and shows no
        /// photo.
        /// </summary>
        public string ReadFamilyBookData(string sRefresh)
        {
            try
            {
                if (Reader == null) // if InitializeReader has not been called yet
                    Initialize();

                // On an exception the field keeps its previous value. A null result is stored and
                // then reported as E_UNKNOWN_ERROR, after which every family-book getter returns
                // an empty string.
                PublicFamilyBook = Reader.GetFamilyBookDataFacade().ReadFamilyBookData(StringToBoolean(sRefresh));

                if (PublicFamilyBook == null)
                {
                    return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
                }
            }
            catch (MiddlewareException e)
            {
                return (e.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }

            return "";
        }

        /// <summary>
        /// Reads the card's biometric templates and counts how many of the two slots are filled, so
        /// a count is 0, 1 or 2. On a library failure the exception's code comes back through the
        /// same int result instead.
        /// </summary>
        public int GetNumberOfAvailableFingerprints()
        {
            try
            {
                // read fp templates from card
                Reader.GetBiometricFacade().ReadBiometricInfoTemplates();
            }
            catch (MiddlewareException e)
            {
                // The error code takes the place of the count as the method's int result.
                return e.Code;
            }

            int counter = 0;
            // The slots are counted independently. For example, a card with only the second slot
            // filled still gives 1.
            if (Reader.GetBiometricFacade().FirstBit != null)
            {
                counter++;
            }

            if (Reader.GetBiometricFacade().SecondBit != null)
            {
                counter++;
            }

            // Both slots filled gives 2; the count is recomputed from the slots on every call.
            return counter;
        }

        /// <summary>
        /// Maps finger 1 to the first template slot and 2 to the second, and returns that slot's
        /// finger index; any other number gives 0. It does not read templates itself, so it relies
        /// on an earlier call such as GetNumberOfAvailableFingerprints having loaded them, and the
        /// chosen slot must be non-null.
        /// </summary>
        public int GetFingerIndex(int finger)
        {
            if (finger == 1)
            {
                return Reader.GetBiometricFacade().FirstBit.FingerIndex;
            }

            if (finger == 2)
            {
                return Reader.GetBiometricFacade().SecondBit.FingerIndex;
            }

            // Reached for any number other than 1 or 2, for example 0 or 3.
            return 0;
        }

        /// <summary>
        /// Returns the first slot's finger index as text, reading templates only while the slot is
        /// empty, so repeated calls reuse what was loaded before. A failure comes back as a code
        /// string in the same return value.
        /// </summary>
        public string GetFirstFingerIndex()
        {
            try
            {
                // Lazy read: the card is queried only while FirstBit is null.
                if (Reader.GetBiometricFacade().FirstBit == null)
                {
                    Reader.GetBiometricFacade().ReadBiometricInfoTemplates();
                }

                // If the first slot is still empty after the read, this dereference throws and the
                // general catch returns E_UNKNOWN_ERROR.
                return Reader.GetBiometricFacade().FirstBit.FingerIndex.ToString();
            }
            catch (MiddlewareException mwe)
            {
                return (mwe.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }
        }

        /// <summary>
        /// Follows the same lazy pattern for the second slot. When the read leaves SecondBit null,
        /// as on a card with one template, the result is E_UNKNOWN_ERROR.
        /// </summary>
        public string GetSecondFingerIndex()
        {
            try
            {
                if (Reader.GetBiometricFacade().SecondBit == null)
                {
                    Reader.GetBiometricFacade().ReadBiometricInfoTemplates();
                }

                return Reader.GetBiometricFacade().SecondBit.FingerIndex.ToString();
            }
            catch (MiddlewareException mwe)
            {
                return (mwe.Code).ToString();
            }
            catch (Exception)
            {
                return (Exceptions.ErrorCodes.E_UNKNOWN_ERROR).ToString();
            }
        }

        /// <summary>
        /// Captures a finger on the default sensor and converts it to an ISO_19794_CS template
        /// within seconds_TimeOut, returning the template bytes as base64. A failure returns a code
        /// string instead, so success and failure share the string result.
        /// </summary>
        public string CaptureAndConvert(int fingerIndex, int seconds_TimeOut)
        {
            // Only the sensor is involved here, not Reader; ConvertImage, by contrast, converts
            // through the card reader's biometric facade.
            SensorDevice fpReader = new SensorDevice();
            // The placeholder template is replaced on success; on a caught failure the method
            // returns before reading it.
            FTP_Template fp_template = new FTP_Template();
            try
            {
                // The finger index is wrapped in FingerIndexType, and the format is passed as the
                // FormatType itself rather than its Format value as in the other calls.
                fp_template = fpReader.CaptureAndConvert(FormatType.ISO_19794_CS, new FingerIndexType(fingerIndex), seconds_TimeOut);
            }
            catch (ImageConversionException)
            {
                return (Exceptions.ErrorCodes.E_BIOMETRICS_CONVERSION).ToString();
            }
            catch (MiddlewareException mwe)
            {
                return (mwe.Code).ToString();
            }

            // Base64 carries the binary template through COM as a string that MatchOffCard's
            // fingerprint argument accepts directly.
            return System.Convert.ToBase64String(fp_template.Fingerprint);
        }

        /// <summary>
        /// Captures a raw image from the sensor with the given id, stores it in capturedImage and
        /// returns its pixel bytes as base64. The width and height needed to read those pixels come
        /// afterwards from GetImageWidth and GetImageHeight.
        /// </summary>
        public string CaptureImage(int sensorId, int fingerIndex, int seconds_TimeOut)
        {
            SensorDevice fpReader = new SensorDevice(sensorId);
            try
            {
                // Assigned only on success. After a failed capture the field still holds the
                // previous image, so the size getters describe that older image.
                capturedImage = fpReader.CaptureImage(fingerIndex, seconds_TimeOut);
            }
            catch (MiddlewareException mwe)
            {
                return (mwe.Code).ToString();
            }

            // For example, the three pixel bytes 0x00 0x7F 0xFF come back as "AH//".
            return System.Convert.ToBase64String(capturedImage.Pixels);
        }

        public int GetImageWidth()
        {
            // Before any capture succeeds, the width stays 0, which tells the caller that no image
            // is held.
            if (capturedImage == null)
                return 0;

            return capturedImage.Width;
        }

        public int GetImageHeight()
        {
            // Same rule as GetImageWidth: 0 until the first capture succeeds.
            if (capturedImage == null)
                return 0;

            return capturedImage.Height;
        }

        /// <summary>
        /// Converts a base64 raw image with the given size into an ISO_19794_CS template, returned
        /// as base64. Its inputs match what CaptureImage, GetImageWidth and GetImageHeight return,
        /// so those three calls can feed it directly. The conversion runs through Reader's
        /// biometric facade, so a reader must be selected first.
        /// </summary>
        public string ConvertImage(string imageBase64, int width, int height)
        {
            FTP_Template fp_template = new FTP_Template();
            try
            {
                // The image is rebuilt from three caller values, so width and height must be the
                // ones that belong to these pixels, such as the values the size getters returned
                // after the capture.
                FTP_Image fp_image = new FTP_Image();
                fp_image.Pixels = System.Convert.FromBase64String(imageBase64);
                fp_image.Width = width;
                fp_image.Height = height;

                // Uses the same ISO_19794_CS format as the match methods.
                fp_template = Reader.GetBiometricFacade().ConvertImage(fp_image, FormatType.ISO_19794_CS.Format);
            }
            catch (ImageConversionException)
            {
                return (Exceptions.ErrorCodes.E_BIOMETRICS_CONVERSION).ToString();
            }
            catch (MiddlewareException mwe)
            {
                return (mwe.Code).ToString();
            }

            // Returned as base64 so the result can go straight into MatchOffCard.
            return System.Convert.ToBase64String(fp_template.Fingerprint);
        }

        /// <summary>
        /// Parses the option strings of the read methods. Only "true" in any letter case gives
        /// true, for example "TRUE" or "True"; null, "", "1", "yes" and " true" with a leading
        /// space all give false.
        /// </summary>
        private bool StringToBoolean(string str)
        {
            // The null test comes first, so a missing option never reaches ToLower.
            if (str != null && str.ToLower().Equals("true"))
                return true;

            return false;
        }

        /// <summary>
        /// Shared-field getters return data from whichever snapshot the last read filled, or an
        /// empty string when neither holds the field. Because the reads keep at most one snapshot
        /// non-null, testing PublicData first simply picks the one that is set.
        /// </summary>
        public string GetPhotography_DataSigned()
        {

            if (PublicData != null && PublicData.Photography_DataSigned != null)
            {
                // Binary fields go through ByteArrayToHex, text through ByteArrayToUTF8String and
                // dates through ByteArrayToStringDate, so the helper chosen in each getter decides
                // the form the caller gets.
                return Utils.Utils.ByteArrayToHex(PublicData.Photography_DataSigned);
            }

            if (PublicDataEx != null && PublicDataEx.Photography_DataSigned != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.Photography_DataSigned);
            }

            return "";
        }

        /// <summary>
        /// An empty string here covers both a missing snapshot and a missing field; the caller
        /// cannot tell which.
        /// </summary>
        public string GetCardHolderData_SF3_DataSigned()
        {

            if (PublicData != null && PublicData.CardHolderData_SF3_DataSigned != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.CardHolderData_SF3_DataSigned);
            }

            if (PublicDataEx != null && PublicDataEx.CardHolderData_SF3_DataSigned != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.CardHolderData_SF3_DataSigned);
            }

            return "";
        }

        public string GetCardHolderData_SF5_DataSigned()
        {

            if (PublicData != null && PublicData.CardHolderData_SF5_DataSigned != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.CardHolderData_SF5_DataSigned);
            }

            if (PublicDataEx != null && PublicDataEx.CardHolderData_SF5_DataSigned != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.CardHolderData_SF5_DataSigned);
            }

            return "";
        }

        public string GetPhotography_Signature()
        {

            if (PublicData != null && PublicData.Photography_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.Photography_Signature);
            }

            if (PublicDataEx != null && PublicDataEx.Photography_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.Photography_Signature);
            }

            return "";
        }

        public string GetCardHolderData_SF3_Signature()
        {

            if (PublicData != null && PublicData.CardHolderData_SF3_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.CardHolderData_SF3_Signature);
            }

            if (PublicDataEx != null && PublicDataEx.CardHolderData_SF3_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.CardHolderData_SF3_Signature);
            }

            return "";
        }

        public string GetCardHolderData_SF5_Signature()
        {

            if (PublicData != null && PublicData.CardHolderData_SF5_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.CardHolderData_SF5_Signature);
            }

            if (PublicDataEx != null && PublicDataEx.CardHolderData_SF5_Signature != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.CardHolderData_SF5_Signature);
            }

            return "";
        }

        /// <summary>
        /// Identity getters decode their fields as UTF-8 text from the current snapshot.
        /// </summary>
        public string GetIDNumber()
        {
            if (PublicData != null && PublicData.IdNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.IdNumber);
            }

            if (PublicDataEx != null && PublicDataEx.IdNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.IdNumber);
            }

            return "";
        }

        public string GetCardNumber()
        {
            if (PublicData != null && PublicData.CardNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.CardNumber);
            }

            if (PublicDataEx != null && PublicDataEx.CardNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.CardNumber);
            }

            return "";
        }

        /// <summary>
        /// Returns the same photo bytes that the read method displayed, encoded with ByteArrayToHex
        /// rather than the base64 used for the signature image.
        /// </summary>
        public string GetPhotography()
        {
            if (PublicData != null && PublicData.Photography != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.Photography);
            }

            if (PublicDataEx != null && PublicDataEx.Photography != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.Photography);
            }

            return "";
        }

        public string GetIDType()
        {
            if (PublicData != null && PublicData.IdType != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.IdType);
            }

            if (PublicDataEx != null && PublicDataEx.IdType != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.IdType);
            }

            return "";
        }

        /// <summary>
        /// Date fields go through ByteArrayToStringDate, so their text form is set by that helper
        /// and not here.
        /// </summary>
        public string GetIssueDate()
        {
            if (PublicData != null && PublicData.IssueDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicData.IssueDate);
            }

            if (PublicDataEx != null && PublicDataEx.IssueDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicDataEx.IssueDate);
            }

            return "";
        }

        public string GetExpiryDate()
        {
            if (PublicData != null && PublicData.ExpiryDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicData.ExpiryDate);
            }

            if (PublicDataEx != null && PublicDataEx.ExpiryDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicDataEx.ExpiryDate);
            }

            return "";
        }

        public string GetArabicTitle()
        {
            if (PublicData != null && PublicData.ArabicTitle != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.ArabicTitle);
            }

            if (PublicDataEx != null && PublicDataEx.ArabicTitle != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.ArabicTitle);
            }

            return "";
        }

        public string GetArabicFullName()
        {
            if (PublicData != null && PublicData.ArabicFullName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.ArabicFullName);
            }

            if (PublicDataEx != null && PublicDataEx.ArabicFullName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.ArabicFullName);
            }

            return "";
        }

        public string GetTitle()
        {
            if (PublicData != null && PublicData.Title != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.Title);
            }

            if (PublicDataEx != null && PublicDataEx.Title != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.Title);
            }

            return "";
        }

        public string GetFullName()
        {
            if (PublicData != null && PublicData.FullName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.FullName);
            }

            if (PublicDataEx != null && PublicDataEx.FullName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.FullName);
            }

            return "";
        }

        public string GetSex()
        {
            if (PublicData != null && PublicData.Sex != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.Sex);
            }

            if (PublicDataEx != null && PublicDataEx.Sex != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.Sex);
            }

            return "";
        }

        public string GetArabicNationality()
        {
            if (PublicData != null && PublicData.ArabicNationality != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.ArabicNationality);
            }

            if (PublicDataEx != null && PublicDataEx.ArabicNationality != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.ArabicNationality);
            }

            return "";
        }

        public string GetNationality()
        {
            if (PublicData != null && PublicData.Nationality != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.Nationality);
            }

            if (PublicDataEx != null && PublicDataEx.Nationality != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.Nationality);
            }

            return "";
        }

        public string GetDateOfBirth()
        {
            if (PublicData != null && PublicData.DateOfBirth != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicData.DateOfBirth);
            }

            if (PublicDataEx != null && PublicDataEx.DateOfBirth != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicDataEx.DateOfBirth);
            }

            return "";
        }

        public string GetArabicMotherFirstName()
        {
            if (PublicData != null && PublicData.ArabicMotherFirstName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.ArabicMotherFirstName);
            }

            if (PublicDataEx != null && PublicDataEx.ArabicMotherFirstName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.ArabicMotherFirstName);
            }

            return "";
        }

        public string GetMotherFirstName()
        {
            if (PublicData != null && PublicData.MotherFirstName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.MotherFirstName);
            }

            if (PublicDataEx != null && PublicDataEx.MotherFirstName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.MotherFirstName);
            }

            return "";
        }

        /// <summary>
        /// Occupation is returned as hex, treating it as a code rather than text; GetOccupationCode
        /// returns exactly the same value.
        /// </summary>
        public string GetOccupation()
        {
            if (PublicData != null && PublicData.Occupation != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.Occupation);
            }

            if (PublicDataEx != null && PublicDataEx.Occupation != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.Occupation);
            }

            return "";
        }

        /// <summary>
        /// Marital status is hex-encoded too, like sponsor type and residency type.
        /// </summary>
        public string GetMaritalStatus()
        {
            if (PublicData != null && PublicData.MaritalStatus != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.MaritalStatus);
            }

            if (PublicDataEx != null && PublicDataEx.MaritalStatus != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.MaritalStatus);
            }

            return "";
        }

        public string GetFamilyID()
        {
            if (PublicData != null && PublicData.FamilyID != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.FamilyID);
            }

            if (PublicDataEx != null && PublicDataEx.FamilyID != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.FamilyID);
            }

            return "";
        }

        public string GetHusbandIDN()
        {
            if (PublicData != null && PublicData.HusbandIDN != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.HusbandIDN);
            }

            if (PublicDataEx != null && PublicDataEx.HusbandIDN != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HusbandIDN);
            }

            return "";
        }

        public string GetSponsorType()
        {
            if (PublicData != null && PublicData.SponsorType != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.SponsorType);
            }

            if (PublicDataEx != null && PublicDataEx.SponsorType != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.SponsorType);
            }

            return "";
        }

        /// <summary>
        /// Sponsor number is hex-encoded here, while GetSponsorUnifiedNumber decodes its field as
        /// UTF-8 text.
        /// </summary>
        public string GetSponsorNumber()
        {
            if (PublicData != null && PublicData.SponsorNumber != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.SponsorNumber);
            }

            if (PublicDataEx != null && PublicDataEx.SponsorNumber != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.SponsorNumber);
            }

            return "";
        }

        public string GetSponsorName()
        {
            if (PublicData != null && PublicData.SponsorName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.SponsorName);
            }

            if (PublicDataEx != null && PublicDataEx.SponsorName != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.SponsorName);
            }

            return "";
        }

        public string GetResidencyType()
        {
            if (PublicData != null && PublicData.ResidencyType != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.ResidencyType);
            }

            if (PublicDataEx != null && PublicDataEx.ResidencyType != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.ResidencyType);
            }

            return "";
        }

        public string GetResidencyNumber()
        {
            if (PublicData != null && PublicData.ResidencyNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicData.ResidencyNumber);
            }

            if (PublicDataEx != null && PublicDataEx.ResidencyNumber != null)
            {
                return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.ResidencyNumber);
            }

            return "";
        }

        /// <summary>
        /// Residency expiry uses the same date helper as issue and expiry dates.
        /// </summary>
        public string GetResidencyExpiryDate()
        {
            if (PublicData != null && PublicData.ResidencyExpiryDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicData.ResidencyExpiryDate);
            }

            if (PublicDataEx != null && PublicDataEx.ResidencyExpiryDate != null)
            {
                return Utils.Utils.ByteArrayToStringDate(PublicDataEx.ResidencyExpiryDate);
            }

            return "";
        }

        /// <summary>
        /// Certificate bytes are returned as hex, using the same snapshot order as the other shared
        /// fields.
        /// </summary>
        public string GetMOIRootCertificate()
        {
            if (PublicData != null && PublicData.MOIRootCertificate != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.MOIRootCertificate);
            }

            if (PublicDataEx != null && PublicDataEx.MOIRootCertificate != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.MOIRootCertificate);
            }

            return "";
        }

        /// <summary>
        /// Reads the same Occupation field with the same encoding as GetOccupation, so the two
        /// return identical strings.
        /// </summary>
        public string GetOccupationCode()
        {
            if (PublicData != null && PublicData.Occupation != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicData.Occupation);
            }

            if (PublicDataEx != null && PublicDataEx.Occupation != null)
            {
                return Utils.Utils.ByteArrayToHex(PublicDataEx.Occupation);
            }

            return "";
        }

        /// <summary>
        /// From here the getters read fields that only PublicDataEx has, so after ReadPublicData,
        /// which clears PublicDataEx, they return empty strings.
        /// </summary>
        public string GetOccupationEnglish()
        {
            // One combined test covers both the missing snapshot and the missing field.
            if (PublicDataEx == null || PublicDataEx.OccupationEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.OccupationEnglish);
        }

        public string GetOccupationArabic()
        {
            if (PublicDataEx == null || PublicDataEx.OccupationArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.OccupationArabic);
        }

        /// <summary>
        /// The occupation field is returned as a hex code, beside the English and Arabic text forms
        /// above.
        /// </summary>
        public string GetOccupationField()
        {
            if (PublicDataEx == null || PublicDataEx.OccupationField == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.OccupationField);
        }

        /// <summary>
        /// The plain name returns the English field and the _Ar name returns the Arabic one; the
        /// extended getters follow this pairing.
        /// </summary>
        public string GetPlaceOfBirth()
        {
            if (PublicDataEx == null || PublicDataEx.PlaceOfBirthEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PlaceOfBirthEnglish);
        }

        public string GetPlaceOfBirth_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.PlaceOfBirthArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PlaceOfBirthArabic);
        }

        public string GetOccupationType()
        {
            if (PublicDataEx == null || PublicDataEx.OccupationTypeEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.OccupationTypeEnglish);
        }

        public string GetOccupationType_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.OccupationTypeArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.OccupationTypeArabic);
        }

        public string GetCompanyName()
        {
            if (PublicDataEx == null || PublicDataEx.CompanyNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.CompanyNameEnglish);
        }

        public string GetCompanyName_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.CompanyNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.CompanyNameArabic);
        }

        /// <summary>
        /// Passport getters mix encodings: number and country come back as UTF-8 text, type as hex,
        /// and issue and expiry through the date helper.
        /// </summary>
        public string GetPassportNumber()
        {
            if (PublicDataEx == null || PublicDataEx.PassportNumber == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PassportNumber);
        }

        public string GetPassportType()
        {
            if (PublicDataEx == null || PublicDataEx.PassportType == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.PassportType);
        }

        public string GetPassportIssueDate()
        {
            if (PublicDataEx == null || PublicDataEx.PassportIssueDate == null)
                return "";

            return Utils.Utils.ByteArrayToStringDate(PublicDataEx.PassportIssueDate);
        }

        public string GetPassportExpiryDate()
        {
            if (PublicDataEx == null || PublicDataEx.PassportExpiryDate == null)
                return "";

            return Utils.Utils.ByteArrayToStringDate(PublicDataEx.PassportExpiryDate);
        }

        public string GetPassportCountry()
        {
            if (PublicDataEx == null || PublicDataEx.PassportCountry == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PassportCountry);
        }

        public string GetPassportCountryDesc()
        {
            if (PublicDataEx == null || PublicDataEx.PassportCountryDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PassportCountryDescriptionEnglish);
        }

        public string GetPassportCountryDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.PassportCountryDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PassportCountryDescriptionArabic);
        }

        public string GetSponsorUnifiedNumber()
        {
            if (PublicDataEx == null || PublicDataEx.SponsorUnifiedNumber == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.SponsorUnifiedNumber);
        }

        public string GetMotherFullName()
        {
            if (PublicDataEx == null || PublicDataEx.MotherFullNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.MotherFullNameEnglish);
        }

        public string GetMotherFullName_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.MotherFullNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.MotherFullNameArabic);
        }

        public string GetDegreeDesc()
        {
            if (PublicDataEx == null || PublicDataEx.DegreeDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.DegreeDescriptionEnglish);
        }

        public string GetDegreeDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.DegreeDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.DegreeDescriptionArabic);
        }

        /// <summary>
        /// The field-of-study code is hex; GetFieldOfStudy and GetFieldOfStudy_Ar return its text
        /// forms.
        /// </summary>
        public string GetFieldOfStudy_Code()
        {
            if (PublicDataEx == null || PublicDataEx.FieldofStudy == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.FieldofStudy);
        }

        public string GetFieldOfStudy()
        {
            if (PublicDataEx == null || PublicDataEx.FieldofStudyEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.FieldofStudyEnglish);
        }

        public string GetFieldOfStudy_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.FieldofStudyArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.FieldofStudyArabic);
        }

        public string GetPlaceOfStudy()
        {
            if (PublicDataEx == null || PublicDataEx.PlaceofStudyEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PlaceofStudyEnglish);
        }

        public string GetPlaceOfStudy_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.PlaceofStudyArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.PlaceofStudyArabic);
        }

        /// <summary>
        /// Graduation date uses the shared date helper.
        /// </summary>
        public string GetGraduationDate()
        {
            if (PublicDataEx == null || PublicDataEx.DateofGraduation == null)
                return "";

            return Utils.Utils.ByteArrayToStringDate(PublicDataEx.DateofGraduation);
        }

        /// <summary>
        /// Qualification level is hex, with its descriptions in the two getters that follow.
        /// </summary>
        public string GetQualificationLevel()
        {
            if (PublicDataEx == null || PublicDataEx.QualificationLevel == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.QualificationLevel);
        }

        public string GetQualificationLevelDesc()
        {
            if (PublicDataEx == null || PublicDataEx.QualificationLevelDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.QualificationLevelDescriptionEnglish);
        }

        public string GetQualificationLevelDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.QualificationLevelDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.QualificationLevelDescriptionArabic);
        }

        /// <summary>
        /// Of the snapshot fields, only this one is returned as base64 rather than hex, so a caller
        /// decodes it differently from GetPhotography.
        /// </summary>
        public string GetHolderSignatureImage()
        {
            if (PublicDataEx == null || PublicDataEx.HolderSignatureImage == null)
                return "";

            return System.Convert.ToBase64String(PublicDataEx.HolderSignatureImage);
        }

        /// <summary>
        /// Address getters test the snapshot, the address block and the field in turn; a null at
        /// any level gives an empty string, so the caller cannot tell which level was missing.
        /// </summary>
        public string GetHomeAddress_EmirateDesc()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.EmirateDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.EmirateDescriptionEnglish);
        }

        public string GetHomeAddress_EmirateDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.EmirateDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.EmirateDescriptionArabic);
        }

        public string GetHomeAddress_CityDesc()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.CityDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.CityDescriptionEnglish);
        }

        public string GetHomeAddress_CityDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.CityDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.CityDescriptionArabic);
        }

        public string GetHomeAddress_Street()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.StreetEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.StreetEnglish);
        }

        public string GetHomeAddress_Street_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.StreetArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.StreetArabic);
        }

        public string GetHomeAddress_AreaDesc()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.AreaDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.AreaDescriptionEnglish);
        }

        public string GetHomeAddress_AreaDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.AreaDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.AreaDescriptionArabic);
        }

        public string GetHomeAddress_Building()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.BuildingNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.BuildingNameEnglish);
        }

        public string GetHomeAddress_Building_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.BuildingNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.BuildingNameArabic);
        }

        /// <summary>
        /// Phone numbers and email are decoded as UTF-8 text, not hex.
        /// </summary>
        public string GetHomeAddress_MobilePhoneNumber()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.MobilePhoneNumber == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.MobilePhoneNumber);
        }

        public string GetHomeAddress_ResidentPhoneNumber()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.ResidentPhoneNumber == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.ResidentPhoneNumber);
        }

        public string GetHomeAddress_Email()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.Email == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.Email);
        }

        /// <summary>
        /// Address codes for type, location, emirate, city and area are returned as hex, while the
        /// matching descriptions above are UTF-8 text.
        /// </summary>
        public string GetHomeAddress_AddressTypeCode()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.AddressTypeCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.HomeAddress.AddressTypeCode);
        }

        public string GetHomeAddress_LocationCode()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.LocationCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.HomeAddress.LocationCode);
        }

        public string GetHomeAddress_EmirateCode()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.EmirateCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.HomeAddress.EmirateCode);
        }

        public string GetHomeAddress_CityCode()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.CityCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.HomeAddress.CityCode);
        }

        /// <summary>
        /// PO box is decoded as text even though it sits among the hex code getters.
        /// </summary>
        public string GetHomeAddress_POBox()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.POBox == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.POBox);
        }

        public string GetHomeAddress_AreaCode()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.AreaCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.HomeAddress.AreaCode);
        }

        /// <summary>
        /// FlatNo is decoded as UTF-8 text.
        /// </summary>
        public string GetHomeAddress_FlatNumber()
        {
            if (PublicDataEx == null || PublicDataEx.HomeAddress == null || PublicDataEx.HomeAddress.FlatNo == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.HomeAddress.FlatNo);
        }

        /// <summary>
        /// Work-address getters repeat the home-address pattern on WorkAddress; where the home
        /// getters read ResidentPhoneNumber and FlatNo, the work getters read LandPhoneNo and
        /// company names.
        /// </summary>
        public string GetWorkAddress_EmirateDesc()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.EmirateDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.EmirateDescriptionEnglish);
        }

        public string GetWorkAddress_EmirateDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.EmirateDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.EmirateDescriptionArabic);
        }

        public string GetWorkAddress_CityDesc()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.CityDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.CityDescriptionEnglish);
        }

        public string GetWorkAddress_CityDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.CityDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.CityDescriptionArabic);
        }

        public string GetWorkAddress_Street()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.StreetEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.StreetEnglish);
        }

        public string GetWorkAddress_Street_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.StreetArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.StreetArabic);
        }

        public string GetWorkAddress_AreaDesc()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.AreaDescriptionEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.AreaDescriptionEnglish);
        }

        public string GetWorkAddress_AreaDesc_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.AreaDescriptionArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.AreaDescriptionArabic);
        }

        public string GetWorkAddress_Building()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.BuildingNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.BuildingNameEnglish);
        }

        public string GetWorkAddress_Building_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.BuildingNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.BuildingNameArabic);
        }

        public string GetWorkAddress_MobilePhoneNumber()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.MobilePhoneNumber == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.MobilePhoneNumber);
        }

        public string GetWorkAddress_LandPhoneNumber()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.LandPhoneNo == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.LandPhoneNo);
        }

        public string GetWorkAddress_Email()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.Email == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.Email);
        }

        public string GetWorkAddress_AddressTypeCode()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.AddressTypeCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.WorkAddress.AddressTypeCode);
        }

        public string GetWorkAddress_LocationCode()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.LocationCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.WorkAddress.LocationCode);
        }

        public string GetWorkAddress_EmirateCode()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.EmirateCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.WorkAddress.EmirateCode);
        }

        public string GetWorkAddress_CityCode()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.CityCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.WorkAddress.CityCode);
        }

        public string GetWorkAddress_POBox()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.POBox == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.POBox);
        }

        public string GetWorkAddress_AreaCode()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.AreaCode == null)
                return "";

            return Utils.Utils.ByteArrayToHex(PublicDataEx.WorkAddress.AreaCode);
        }

        /// <summary>
        /// Reads the company name from the work address block, separate from GetCompanyName, which
        /// reads the top-level snapshot field.
        /// </summary>
        public string GetWorkAddress_CompanyName()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.CompanyNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.CompanyNameEnglish);
        }

        public string GetWorkAddress_CompanyName_Ar()
        {
            if (PublicDataEx == null || PublicDataEx.WorkAddress == null || PublicDataEx.WorkAddress.CompanyNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicDataEx.WorkAddress.CompanyNameArabic);
        }

        /// <summary>
        /// Family-head getters read PublicFamilyBook, so they depend on ReadFamilyBookData and not
        /// on the public-data reads. They return an empty string when the book, its head record or
        /// the field is null.
        /// </summary>
        public string GetFamilyHead_IDN()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FamilyHeadIDN == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FamilyHeadIDN);
        }

        public string GetFamilyHead_FamilyID()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FamilyID == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FamilyID);
        }

        public string GetFamilyHead_EmirateName()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.EmirateNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.EmirateNameEnglish);
        }

        public string GetFamilyHead_EmirateName_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.EmirateNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.EmirateNameArabic);
        }

        public string GetFamilyHead_FirstName()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FirstNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FirstNameEnglish);
        }

        public string GetFamilyHead_FirstName_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FirstNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FirstNameArabic);
        }

        public string GetFamilyHead_FatherName()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FatherNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FatherNameEnglish);
        }

        public string GetFamilyHead_FatherName_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.FatherNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.FatherNameArabic);
        }

        public string GetFamilyHead_GrandFatherName()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.GrandFatherNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.GrandFatherNameEnglish);
        }

        public string GetFamilyHead_GrandFatherName_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.GrandFatherNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.GrandFatherNameArabic);
        }

        public string GetFamilyHead_Tribe()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.TribeEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.TribeEnglish);
        }

        public string GetFamilyHead_Tribe_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.TribeArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.TribeArabic);
        }

        public string GetFamilyHead_Clan()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.ClanEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.ClanEnglish);
        }

        public string GetFamilyHead_Clan_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.ClanArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.ClanArabic);
        }

        /// <summary>
        /// The nationality code is decoded as UTF-8 text here, unlike the hex code fields of the
        /// public-data snapshots.
        /// </summary>
        public string GetFamilyHead_NationalityCode()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.NationalityCode == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.NationalityCode);
        }

        public string GetFamilyHead_Nationality()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.NationalityEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.NationalityEnglish);
        }

        public string GetFamilyHead_Nationality_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.NationalityArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.NationalityArabic);
        }

        public string GetFamilyHead_Sex()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.Sex == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.Sex);
        }

        /// <summary>
        /// Birth date goes through the same date helper as the card dates.
        /// </summary>
        public string GetFamilyHead_DateOfBirth()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.DateOfBirth == null)
                return "";

            return Utils.Utils.ByteArrayToStringDate(PublicFamilyBook.FamilyHead.DateOfBirth);
        }

        public string GetFamilyHead_PlaceOfBirth()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.PlaceOfBirthEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.PlaceOfBirthEnglish);
        }

        public string GetFamilyHead_PlaceOfBirth_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.PlaceOfBirthArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.PlaceOfBirthArabic);
        }

        public string GetFamilyHead_MotherFullName()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.MotherFullNameEnglish == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.MotherFullNameEnglish);
        }

        public string GetFamilyHead_MotherFullName_Ar()
        {
            if (PublicFamilyBook == null || PublicFamilyBook.FamilyHead == null || PublicFamilyBook.FamilyHead.MotherFullNameArabic == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(PublicFamilyBook.FamilyHead.MotherFullNameArabic);
        }

        /// <summary>
        /// Maps a zero-based index to one of the four wife records: 0 gives Wife1 and 3 gives
        /// Wife4. A negative or larger index, or no family book, gives null, which the public wife
        /// getters turn into an empty string.
        /// </summary>
        private WifeData getWife(Int32 wifeIndex)
        {
            if (PublicFamilyBook == null)
                return null;

            // Zero-based: a caller asking for the second record passes 1 and gets Wife2.
            if (wifeIndex == 0)
                return PublicFamilyBook.Wife1;
            if (wifeIndex == 1)
                return PublicFamilyBook.Wife2;
            if (wifeIndex == 2)
                return PublicFamilyBook.Wife3;
            if (wifeIndex == 3)
                return PublicFamilyBook.Wife4;

            return null;
        }

        /// <summary>
        /// The record is looked up by index on every call, so reading several fields of one record
        /// repeats the lookup with the same index.
        /// </summary>
        public string GetWife_IDN(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.WifeIDN);
        }

        public string GetWife_FullName(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.FullNameEnglish);
        }

        public string GetWife_FullName_Ar(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.FullNameArabic);
        }

        public string GetWife_NationalityCode(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.NationalityCode);
        }

        public string GetWife_Nationality(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.NationalityEnglish);
        }

        public string GetWife_Nationality_Ar(Int32 wifeIndex)
        {
            WifeData wife = getWife(wifeIndex);

            if (wife == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(wife.NationalityArabic);
        }

        /// <summary>
        /// Maps zero-based indexes 0 to 19 onto Child1 to Child20, so 9 gives Child10. Any index
        /// outside that range, or a missing family book, gives null and so an empty string from the
        /// child getters.
        /// </summary>
        private ChildData getChild(Int32 childIndex)
        {
            if (PublicFamilyBook == null)
                return null;

            // The chain is checked in order, and each index matches exactly one branch.
            if (childIndex == 0)
                return PublicFamilyBook.Child1;
            if (childIndex == 1)
                return PublicFamilyBook.Child2;
            if (childIndex == 2)
                return PublicFamilyBook.Child3;
            if (childIndex == 3)
                return PublicFamilyBook.Child4;
            if (childIndex == 4)
                return PublicFamilyBook.Child5;
            if (childIndex == 5)
                return PublicFamilyBook.Child6;
            if (childIndex == 6)
                return PublicFamilyBook.Child7;
            if (childIndex == 7)
                return PublicFamilyBook.Child8;
            if (childIndex == 8)
                return PublicFamilyBook.Child9;
            if (childIndex == 9)
                return PublicFamilyBook.Child10;
            if (childIndex == 10)
                return PublicFamilyBook.Child11;
            if (childIndex == 11)
                return PublicFamilyBook.Child12;
            if (childIndex == 12)
                return PublicFamilyBook.Child13;
            if (childIndex == 13)
                return PublicFamilyBook.Child14;
            if (childIndex == 14)
                return PublicFamilyBook.Child15;
            if (childIndex == 15)
                return PublicFamilyBook.Child16;
            if (childIndex == 16)
                return PublicFamilyBook.Child17;
            if (childIndex == 17)
                return PublicFamilyBook.Child18;
            if (childIndex == 18)
                return PublicFamilyBook.Child19;
            if (childIndex == 19)
                return PublicFamilyBook.Child20;

            return null;
        }

        /// <summary>
        /// A missing record gives an empty string, so a caller can walk indexes 0 to 19 and pass
        /// over the empty ones.
        /// </summary>
        public string GetChild_IDN(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.ChildIDN);
        }

        public string GetChild_FirstName(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.FirstNameEnglish);
        }

        public string GetChild_FirstName_Ar(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.FirstNameArabic);
        }

        public string GetChild_Sex(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.Sex);
        }

        /// <summary>
        /// Birth dates use the same date helper as the other dates.
        /// </summary>
        public string GetChild_DateOfBirth(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToStringDate(child.DateOfBirth);
        }

        public string GetChild_PlaceOfBirth(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.PlaceOfBirthEnglish);
        }

        public string GetChild_PlaceOfBirth_Ar(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.PlaceOfBirthArabic);
        }

        /// <summary>
        /// The mother's ID number is decoded as UTF-8 text, the same encoding GetWife_IDN uses, so
        /// the two strings can be compared directly.
        /// </summary>
        public string GetChild_MotherIDN(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.MotherIDN);
        }

        public string GetChild_MotherFullName(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.MotherFullNameEnglish);
        }

        public string GetChild_MotherFullName_Ar(Int32 childIndex)
        {
            ChildData child = getChild(childIndex);

            if (child == null)
                return "";

            return Utils.Utils.ByteArrayToUTF8String(child.MotherFullNameArabic);
        }

        /// <summary>
        /// Returns the card serial number as hex, passing a single space as the second argument of
        /// the hex helper. Unlike the other getters it queries the card on each call, and any
        /// exception, including one from a null Reader, gives null rather than an empty string or a
        /// code.
        /// </summary>
        public string GetCardSerialNumber()
        {
            try
            {
                // Read live from the card through Reader, not from a stored snapshot.
                byte[] SerialNumber = Reader.GetCardInfo().GetCardSerialNumber();
                return Utils.Utils.ByteArrayToHex(SerialNumber, " ");
            }
            catch (Exception)
            {
                // Null, not an empty string, is the failure value here.
                return null;
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not on the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base control disposes its child controls, including the photo box.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            photography = new PictureBox();
            ((ISupportInitialize)(photography)).BeginInit();
            SuspendLayout();
            // 
            // photography
            // 
            photography.BackColor = SystemColors.ActiveBorder;
            photography.Image = Resources.none;
            photography.InitialImage = null;
            photography.Location = new Point(0, 0);
            photography.Name = "photography";
            photography.Size = new Size(130, 154);
            photography.SizeMode = PictureBoxSizeMode.StretchImage;
            photography.TabIndex = 1;
            photography.TabStop = false;
            // 
            // PublicDataActiveX
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Silver;
            Controls.Add(this.photography);
            Name = "PublicDataActiveX";
            Size = new Size(130, 154);
            ((ISupportInitialize)(photography)).EndInit();
            ResumeLayout(false);

        }

        #endregion

    }
}
