/*
 * Exposes smart-card PKI operations to COM scripting hosts through a Windows Forms control, and
 * every exposed method returns a string instead of throwing. Initialize discovers card readers and
 * stores the selected ID card reader in a shared field. The signing, authentication, certificate
 * and PIN methods all read that field, so Initialize must succeed before any of them. Disconnect
 * releases the readers and clears the field. Status methods return an empty string on success, the
 * signing and certificate methods return hex text, and any failure returns error code text.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;

using RalreLia.AE.Utils;
using RalreLia.AE.PKI;
using RalreLia.AE.SM.Client;

namespace RalreLia.AE.WebComponents
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComSourceInterfaces(typeof(IExposedMethods))]
    [ProgId("DigitalSignatureActiveX")]
    [Guid("EDE5745C-271D-4480-BE28-AE8BC0DF90BB")]
    [ComVisible(true)]

    public partial class DigitalSignatureActiveX : UserControl
    {
        /// <summary>
        /// Holds the reader context. Initialize establishes it and discovers readers, and
        /// Disconnect disconnects the readers and closes it.
        /// </summary>
        ReaderManagement ReadersMgt = new ReaderManagement();

        /// <summary>
        /// Reader chosen by Initialize and used by every card operation. It is null until
        /// Initialize finds a card and again after Disconnect; a card call made then throws on the
        /// null dereference and returns E_UNKNOWN_ERROR from its general catch.
        /// </summary>
        PCSCReader Reader = null;

        string vgAddress = null;

        public DigitalSignatureActiveX()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Plain get and set over vgAddress with no other logic; PKIResetPIN takes its server
        /// address as a parameter instead.
        /// </summary>
        [ComVisible(true)]
        public string VGAddress
        {
            get { return vgAddress; }
            set { vgAddress = value; }
        }

        #region ActiveX Exposed Methods
        /// <summary>
        /// Prepares the control for card operations and returns an empty string once a reader is
        /// selected, otherwise one error code. Exceptions here become codes without being logged,
        /// unlike in the signing methods.
        /// </summary>
        [ComVisible(true)]
        public string Initialize()
        {
            try
            {
                // Configuration is reloaded on every call, before the reader context is opened.
                IDCardWrapper.LoadConfiguration();

                ReadersMgt.EstablishContext();
                ReadersMgt.DiscoverReaders();

                // A null and an empty reader list are both reported as E_NO_PCSC_READERS before
                // any reader selection is tried.
                if (ReadersMgt.Readers == null || ReadersMgt.Readers.Length == 0)
                {
                    return ErrorCodes.E_NO_PCSC_READERS.ToString();
                }

                Reader = ReadersMgt.SelectIDCardReader();

                // Readers exist but SelectIDCardReader returned none, so Reader stays null and
                // later card calls fail until Initialize succeeds.
                if (Reader == null)
                {
                    return ErrorCodes.E_NO_CARDS_PRESENT.ToString();
                }
            }
            catch (MiddlewareException ex)
            {
                // Middleware failures carry their own code, which is returned as text; any other
                // exception collapses to E_UNKNOWN_ERROR.
                return ex.Code.ToString();
            }
            catch (Exception)
            {
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }

            // The empty string is the success result the host checks for.
            return "";
        }

        /// <summary>
        /// Reverses Initialize, so Initialize must run again before further card calls.
        /// </summary>
        [ComVisible(true)]
        public string Disconnect()
        {
            try
            {
                ReadersMgt.DisconnectAllReaders();
                ReadersMgt.CloseContext();
                // Reader is cleared only after both calls succeed, so a failure in either leaves
                // the old reference in place.
                Reader = null;                
            }
            catch (MiddlewareException ex)
            {
                return ex.Code.ToString();
            }
            catch (Exception)
            {
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }

            return "";
        }

        /// <summary>
        /// Signs data through the PKI facade using the given PIN. The data string is turned into
        /// bytes by Utils.StringToByteArray, and the signature is returned by ByteArrayToHex with a
        /// single space passed as separator.
        /// </summary>
        [ComVisible(true)]
        public string SignData(string pin, string data)
        {
            try
            {
                byte[] signature = Reader.GetPKIFacade().SignData(pin, Utils.Utils.StringToByteArray(data));
                return Utils.Utils.ByteArrayToHex(signature, " ");
            }
            catch (MiddlewareException e)
            {
                // Signing failures are logged before the code is returned, which Initialize,
                // Disconnect and the PIN methods do not do.
                ErrorLogger.Log(e);
                return e.Code.ToString();
            }
            catch (Exception e)
            {
                ErrorLogger.Log(e);
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }
        }

        /// <summary>
        /// Same flow as SignData but calls the facade's Authenticate, returning the same
        /// space-separated hex text or an error code.
        /// </summary>
        [ComVisible(true)]
        public string Authenticate(string pin, string data)
        {
            try
            {
                byte[] signature = Reader.GetPKIFacade().Authenticate(pin, Utils.Utils.StringToByteArray(data));
                return Utils.Utils.ByteArrayToHex(signature, " ");
            }
            catch (MiddlewareException e)
            {
                ErrorLogger.Log(e);
                return e.Code.ToString();
            }
            catch (Exception e)
            {
                ErrorLogger.Log(e);
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }
        }

        /// <summary>
        /// Resets the PKI PIN to newPIN by secure messaging with the server at address. Each call
        /// builds a new JSONSecureMessagingClient and a SecureMessagingActions bound to the current
        /// Reader.
        /// </summary>
        [ComVisible(true)]
        public string PKIResetPIN(string address, string newPIN)
        {
            try
            {
                JSONSecureMessagingClient secureMessagingClient = new JSONSecureMessagingClient(address);
                SecureMessagingActions actions = new SecureMessagingActions(Reader);
                
                bool ret = actions.PkiResetPIN(secureMessagingClient, newPIN);

                // A false result without an exception is reported as E_PKI_PIN_UNBLOCK_GENERAL.
                if (!ret)
                {
                    return ErrorCodes.E_PKI_PIN_UNBLOCK_GENERAL.ToString();
                }                
            }
            catch (MiddlewareException ex)
            {
                return ex.Code.ToString();
            }
            catch (Exception)
            {
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }

            return "";            
        }

        /// <summary>
        /// Changes the PIN from oldPIN to newPIN through the reader's PKI facade; a false result
        /// becomes E_PKI_PIN_CHANGE_GENERAL.
        /// </summary>
        [ComVisible(true)]
        public string PKIChangePIN(string oldPIN, string newPIN)
        {
            try
            {
                PKIFacade pkiFacade = Reader.GetPKIFacade();

                bool ret = pkiFacade.ChangePin(oldPIN, newPIN);

                if (!ret)
                {
                    return ErrorCodes.E_PKI_PIN_CHANGE_GENERAL.ToString();
                }
            }
            catch (MiddlewareException e)
            {
                return e.Code.ToString();
            }
            catch (Exception)
            {
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }

            return "";
        }

        /// <summary>
        /// Authenticates without a PIN argument by calling Authenticate_PinCached, and returns text
        /// in the same format as Authenticate.
        /// </summary>
        [ComVisible(true)]
        public string AuthenticateWithPinCached(string data)
        {
            try
            {
                byte[] signature = Reader.GetPKIFacade().Authenticate_PinCached(Utils.Utils.StringToByteArray(data));
                return Utils.Utils.ByteArrayToHex(signature, " ");
            }
            catch (MiddlewareException e)
            {
                ErrorLogger.Log(e);
                return e.Code.ToString();
            }
            catch (Exception e)
            {
                ErrorLogger.Log(e);
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }
        }

        /// <summary>
        /// Returns the signing certificate's X509ContentType.Cert export as hex, calling
        /// ByteArrayToHex without a separator argument.
        /// </summary>
        [ComVisible(true)]
        public string ReadSignCertificate()
        {
            try
            {
                // ExportCertificates runs on every call before GetSignCertificate, and the facade
                // is fetched again for each of the two calls.
                Reader.GetPKIFacade().ExportCertificates();
                X509Certificate2 signCert = Reader.GetPKIFacade().GetSignCertificate();
                return Utils.Utils.ByteArrayToHex(signCert.Export(X509ContentType.Cert));
            }
            catch (MiddlewareException e)
            {
                ErrorLogger.Log(e);
                return e.Code.ToString();
            }
            catch (Exception e)
            {
                ErrorLogger.Log(e);
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }
        }

        /// <summary>
        /// Same steps as ReadSignCertificate, but returns the certificate from GetAuthCertificate.
        /// </summary>
        [ComVisible(true)]
        public string ReadAuthCertificate()
        {
            try
            {
                Reader.GetPKIFacade().ExportCertificates();
                X509Certificate2 authCert = Reader.GetPKIFacade().GetAuthCertificate();
                return Utils.Utils.ByteArrayToHex(authCert.Export(X509ContentType.Cert));
            }
            catch (MiddlewareException e)
            {
                ErrorLogger.Log(e);
                return e.Code.ToString();
            }
            catch (Exception e)
            {
                ErrorLogger.Log(e);
                return ErrorCodes.E_UNKNOWN_ERROR.ToString();
            }
        }
        #endregion ActiveX Exposed Methods
    }
}
