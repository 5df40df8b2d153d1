/*
 * Wraps the card's PKI functions through IDCardWrapper calls on the reader's card handle. These
 * cover certificate export, raw, PKCS#7 and XML signing, authentication, and PIN verify, change,
 * unblock and RFU setup. Card failures become a MiddlewareException with the native code, and
 * other exceptions are wrapped in one. Exported certificates are cached in fields, which is why
 * the PKCS#7 and XML signing paths call ExportCertificates before using signCertificate. Signature
 * verification and revocation checks (by CRL distribution points, a given CRL or OCSP) need no
 * card.
 */
using System;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using System.Net;
using Org.BouncyCastle.Utilities.Date;
using System.Security.Cryptography;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Encoders;
using RalreLia.AE.Exceptions;
using RalreLia.AE.ReadersMgt;
using RalreLia.AE.Utils;
using RalreLia.AE.Signature.CMS;
using RalreLia.AE.Signature.XML;

namespace RalreLia.AE.PKI
{
    public class PKIFacade
    {
        #region Members
        /// <summary>
        /// Left null by the parameterless constructor. On such an instance only the verification
        /// and revocation methods, which never use the reader, can work.
        /// </summary>
        private PCSCReader reader;
        /// <summary>
        /// Certificate caches, filled from the card on first export and never cleared, so an
        /// instance stays tied to the card it first read.
        /// </summary>
        protected X509Certificate2 authCertificate;
        protected X509Certificate2 signCertificate;
        protected X509Certificate2 rfuCertificate;
        private int rfuCertificateNumber;
        #endregion

        #region Constructors
        public PKIFacade()        
        {
        }
        
        public PKIFacade(PCSCReader reader)
        {
            this.reader = reader;
        }
        #endregion

        #region Getter
        public X509Certificate2 GetAuthCertificate()
        {
            return authCertificate;
        }

        public X509Certificate2 GetSignCertificate()
        {
            return signCertificate;
        }
        #endregion

        #region Methods
        public void ExportRFUCertificate(int RFUNumber)
        {
            // Once a certificate is cached for this RFUNumber, the call returns at once.
            if (rfuCertificate != null && rfuCertificateNumber == RFUNumber) return;

            try
            {
                byte[] buffer;
                int ret = IDCardWrapper.ExportRFUCertificate(reader.CardHandle, RFUNumber, out buffer);
                if (ret < 0)
                {
                    throw new MiddlewareException(ret);
                }
                rfuCertificate = new X509Certificate2(buffer);
                rfuCertificateNumber = RFUNumber;
            }
            catch (MiddlewareException ex)
            {
                // Card error codes are rethrown as they are. Any other failure, such as
                // X509Certificate2 rejecting the returned bytes, is wrapped in a
                // MiddlewareException.
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        public void ExportCertificates()
        {
            // The card is skipped only when both certificates are cached. If either is missing,
            // both are read again and both fields are replaced.
            if (authCertificate != null && signCertificate != null) return;

            byte[] authentCertDER;
            byte[] signCertDER;
            try
            {
                // The reader's card info supplies the card version, which the native export takes
                // alongside the handle.
                int ret = IDCardWrapper.ExportCertificates(reader.CardHandle, reader.GetCardInfo().GetCardVersion(),
                                                                out authentCertDER, out signCertDER);
                if (ret < 0)
                {
                    throw new MiddlewareException(ret);
                }
                authCertificate = new X509Certificate2(authentCertDER);
                signCertificate = new X509Certificate2(signCertDER);
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        public byte[] Authenticate_PinCached(byte[] data)
        {
            byte[] signature;

            try
            {
                int ret = IDCardWrapper.Authenticate_PinCached(reader.CardHandle, data, out signature);
                // The export and RFU-load calls fail only on negative codes, but here and in the
                // signing, authentication and PIN calls any non-zero return is a failure.
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
                return signature;
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        public byte[] SignData(string szPin, byte[] data)
        {
            try
            {
                byte[] signature;
                int ret = IDCardWrapper.SignData(reader.CardHandle, szPin, data, out signature);
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
                return signature;
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        public byte[] SignWithRFU(string szPin, int RFUNumber, byte[] data)
        {
            try
            {
                byte[] signature;
                int ret = IDCardWrapper.SignWithRFU(reader.CardHandle, szPin, RFUNumber, data, out signature);
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
                return signature;
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        /// <summary>
        /// Signs the data on the card first, then makes sure signCertificate is loaded before
        /// PKCS7SignatureUpgrade combines signature, certificate and data. The detached flag is
        /// passed through unchanged. A rejected PIN therefore fails before any certificate is read.
        /// </summary>
        public byte[] SignPKCS7(string szPin, byte[] data, bool detached)
        {
            try
            {
                byte[] signature;
                int ret = IDCardWrapper.SignData(reader.CardHandle, szPin, data, out signature);
                if (ret != 0) 
                {
                    throw new MiddlewareException(ret);
                }
                                
                 // Get sign certificate
                ExportCertificates();
                PKCS7SignatureUpgrade pkcs7 = new PKCS7SignatureUpgrade();
                return pkcs7.UpgradeSignature(signature, signCertificate, data, detached);
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        /// <summary>
        /// The signing certificate must be loaded before InitSign, which returns the bytes the card
        /// signs. UpgradeSignature receives only the card signature, so it relies on what InitSign
        /// kept in the same xmlDsig instance.
        /// </summary>
        public byte[] SignXmlDSig(string szPin, byte[] data)
        {
            try
            {
                // Get sign certificate
                ExportCertificates();
                XMLSignatureUpgrade xmlDsig = new XMLSignatureUpgrade();
                byte[] hashTosign = xmlDsig.InitSign(data, signCertificate);

                byte[] signature;
                int ret = IDCardWrapper.SignData(reader.CardHandle, szPin, hashTosign, out signature);
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }

                return xmlDsig.UpgradeSignature(signature); 

            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        public byte[] Authenticate(string szPin, byte[] data)
        {
            byte[] signature;

            try
            {
                int ret = IDCardWrapper.Authenticate(reader.CardHandle, szPin, data, out signature);
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
                return signature;
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
        }

        /// <summary>
        /// Checks an RSA signature over data hashed with SHA-1, using the certificate's public key.
        /// The cast throws InvalidCastException when the key is not an RSACryptoServiceProvider.
        /// </summary>
        public bool Verify(byte[] data, X509Certificate2 cert, byte[] signature)
        {
            RSACryptoServiceProvider publicKey = (RSACryptoServiceProvider)(cert.PublicKey.Key);
            return publicKey.VerifyData(data, "SHA1", signature);
        }

        public bool VerifyXmlDSig(byte[] signature)
        {
            XMLSignatureUpgrade xmlDsig = new XMLSignatureUpgrade();
            return xmlDsig.VerifyXmlDSig(signature);
        }
        public bool verifyPKCS7(byte[] signature)
        {
            PKCS7SignatureUpgrade pkcs7 = new PKCS7SignatureUpgrade();
            return pkcs7.verifyPKCS7(signature);
        }
        public bool verifyPKCS7(byte[] data, byte[] signature)
        {
            PKCS7SignatureUpgrade pkcs7 = new PKCS7SignatureUpgrade();
            return pkcs7.verifyPKCS7(data, signature);

        }

        /// <summary>
        /// WebClient raises WebException when the download fails, and it is not turned into a
        /// MiddlewareException here.
        /// </summary>
        public X509Crl DownloadCRL(string url)
        {
            byte[] rawCrl;
            using (WebClient webClient = new WebClient())
            {
                rawCrl = webClient.DownloadData(url);
            }
            X509CrlParser crlParser = new X509CrlParser();
            X509Crl crl = crlParser.ReadCrl(rawCrl);
            return crl;
        }

        /// <summary>
        /// Downloads a CRL for every URI name of every CRL distribution point in turn and checks
        /// the certificate against each one. Returns false as soon as one CRL lists it as revoked,
        /// and true otherwise. A certificate whose distribution points hold no URI names passes
        /// without any CRL being read. Exceptions from DownloadCRL or ValidateCertificate are not
        /// caught, so one unreachable, expired or differently issued CRL ends the whole check.
        /// </summary>
        public bool ValidateCertificateCDP(X509Certificate2 cert)
        {
            // The .NET certificate is parsed again with BouncyCastle from its DER bytes to reach
            // its extensions.
            Org.BouncyCastle.X509.X509Certificate x509Cert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
            Asn1OctetString octetString = x509Cert.GetExtensionValue(X509Extensions.CrlDistributionPoints.Id);
            if (octetString == null)
            {
                throw new MiddlewareException(ErrorCodes.E_PKI_CDP_NOT_FOUND);
            }

            CrlDistPoint cdp = CrlDistPoint.GetInstance(Org.BouncyCastle.X509.Extension.X509ExtensionUtilities.FromExtensionValue(octetString));
            DistributionPoint[] distPoints = cdp.GetDistributionPoints();

            for (int dpIndex = 0; dpIndex < distPoints.GetLength(0); dpIndex++)
            {
                DistributionPointName dpn = distPoints[dpIndex].DistributionPointName;
                GeneralNames generalNames = (GeneralNames)dpn.Name;
                GeneralName[] names = generalNames.GetNames();

                for (int nameIdx = 0; nameIdx < names.GetLength(0); nameIdx++)
                {
                    if (names[nameIdx].TagNo == GeneralName.UniformResourceIdentifier)
                    {
                        DerStringBase str = (DerStringBase)names[nameIdx].Name;
                        X509Crl crl = DownloadCRL(str.GetString());
                        if (!ValidateCertificate(cert, crl))
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Runs the checks in a fixed order. First the CRL issuer must match the certificate
        /// issuer. Then the current time must be neither after nextUpdate nor before thisUpdate.
        /// Only then is the revocation list consulted. For example, a CRL whose nextUpdate was
        /// yesterday raises E_PKI_CRL_EXPIRED even when the certificate is not listed in it.
        /// </summary>
        private bool ValidateCertificate(X509Certificate2 cert, X509Crl crl)
        {
            Org.BouncyCastle.X509.X509Certificate x509Cert = new X509CertificateParser().ReadCertificate(cert.GetRawCertData());
            if (!crl.IssuerDN.Equivalent(x509Cert.IssuerDN))
            {
                throw new MiddlewareException(ErrorCodes.E_PKI_CRL_INVALID_ISSUER);
            }
            
            DateTime nextUpdate = DateTime.UtcNow;
            if (nextUpdate.CompareTo(crl.NextUpdate.Value) > 0)
            {
                throw new MiddlewareException(ErrorCodes.E_PKI_CRL_EXPIRED);
            }
            if (DateTime.UtcNow.CompareTo(crl.ThisUpdate) < 0)
            {
                throw new MiddlewareException(ErrorCodes.E_PKI_CRL_NOT_YET_VALID);
            }
            // True means the certificate is not on this CRL.
            return !crl.IsRevoked(x509Cert);
        }

        public bool ValidateCertificateOffline(X509Certificate2 cert, X509Crl crl)
        {
            // Same checks as the distribution-point path, but against a CRL the caller already
            // holds, so nothing is downloaded.
            return ValidateCertificate(cert, crl);
        }

        public bool ValidateCertificateOCSP(X509Certificate2 cert, X509Certificate2 certIssuer, string OcspUrl)
        {
            // Hands the serial number in its .NET string form and the issuer certificate to
            // OCSPCertificateValidator.
            return OCSPCertificateValidator.ValidateCertificateOCSP(OcspUrl, cert.GetSerialNumberString(), certIssuer);
        }

        public bool VerifyPin(string PIN)
        {
            int ret = IDCardWrapper.VerifyPIN(reader.CardHandle, Utils.Utils.StringToByteArray(PIN));
            // Any non-zero code throws, so when this method returns it always returns true.
            if (ret != 0)
            {
                throw new MiddlewareException(ret);
            }
            return ret == 0;
        }

        public bool ChangePin(string oldPIN, string newPIN)
        {
            // A null or empty PIN is rejected with E_NULL_ARGUMENT before the card is touched.
            if (oldPIN == null || "".Equals(oldPIN)) 
            {
                throw new MiddlewareException(ErrorCodes.E_NULL_ARGUMENT);
            }
            if (newPIN == null || "".Equals(newPIN))
            {
                throw new MiddlewareException(ErrorCodes.E_NULL_ARGUMENT);
            }
            int ret;
            try
            {
                ret = IDCardWrapper.ChangePIN(reader.CardHandle, Utils.Utils.StringToByteArray(oldPIN), Utils.Utils.StringToByteArray(newPIN));
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
            return ret == 0;
        }
        
        public bool ResetPin(string PIN)
        {
            if (PIN == null || "".Equals(PIN))
            {
                throw new MiddlewareException(ErrorCodes.E_NULL_ARGUMENT);
            }

            int ret;
            try
            {
                // The supplied PIN goes to the card's unblock call. As in ChangePin, false is
                // never returned, because non-zero codes throw.
                ret = IDCardWrapper.UnBlockPIN(reader.CardHandle, Utils.Utils.StringToByteArray(PIN));
                if (ret != 0)
                {
                    throw new MiddlewareException(ret);
                }
            }
            catch (MiddlewareException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new MiddlewareException(ex);
            }
            return ret == 0;
        }

        public void SetRfuPin(string PIN)
        {
            // The PIN text is converted with Utils.StringToByteArray, and a non-zero code throws.
            int ret = IDCardWrapper.SetRFUPIN(reader.CardHandle, Utils.Utils.StringToByteArray(PIN));
            if (ret != 0)
            {
                throw new MiddlewareException(ret);
            }
        }

        public void LoadRfuCertificate(int RfuNumber, string PIN, byte[] PublicKeyParameter, byte[] CertificateParameter, string P12FilePath, string p12Password)
        {
            // Only negative codes fail here. The key and certificate arrays, the PKCS#12 file path
            // and its password are handed to the native call unchanged.
            int ret = IDCardWrapper.LoadRFUCertificate(reader.CardHandle, RfuNumber, Utils.Utils.StringToByteArray(PIN), PublicKeyParameter, CertificateParameter, P12FilePath, p12Password);
            if (ret < 0)
            {
                throw new MiddlewareException(ret);
            }
        }
        #endregion
    }
}
