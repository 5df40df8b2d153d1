/*
 * Checks an X.509 certificate against a caller-supplied CRL without network access, through
 * crypt32 calls and the Win32 helper class. An X509Chain built with revocation checking off only
 * locates the issuer. The CRL is then checked for the issuer's signature and for time validity,
 * and a native context for the certificate is searched for in it. The result is true when the
 * serial number is absent or its entry's reason reads removeFromCRL, and false when the chain
 * fails or a listed entry has any other reason or none. Other failures throw Exception, and the
 * finally block frees any native context that was created.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;

namespace RalreLia.AE.PKI
{
   public class OfflineCRLChecker
   {
      /// <summary>
      /// Used to confirm that the issuer's key signed the CRL; the error code is read with
      /// GetLastWin32Error because SetLastError is on.
      /// </summary>
      [DllImport("crypt32.dll", SetLastError = true)]
      private static extern bool CryptVerifyCertificateSignatureEx(IntPtr hCryptProv, uint dwCertEncodingType,
                                                                   uint dwSubjectType, IntPtr pvSubject,
                                                                   uint dwIssuerType, IntPtr pvIssuer,
                                                                   uint dwFlags, IntPtr pvReserved);

      /// <summary>
      /// Passing a zero time pointer makes the API test against the current system time.
      /// </summary>
      [DllImport("crypt32.dll")]
      private static extern int CertVerifyCRLTimeValidity(IntPtr pTimeToVerify, IntPtr pCrlInfo);

      /// <summary>
      /// Frees the certificate context made from the raw bytes; the CRL context is freed through
      /// the Win32 helper instead.
      /// </summary>
      [DllImport("crypt32.dll", SetLastError = true)]
      private static extern bool CertFreeCertificateContext(IntPtr pCertContext);
      /// <summary>
      /// Takes an X509Certificate2 and a raw CRL and does CRL checking for the
      /// cert with the CRL offline. The EnhancedKeyUsage is not checked.
      /// </summary>
      /// <param name="x509">x509 cert that needs to be checked</param>
      /// <param name="RawCRLData">raw data array containing CRL</param>
      /// <returns></returns>
      public static bool ValidateCertificateOffline(X509Certificate2 x509, byte[] RawCRLData)
      {
         // Both handles start as zero so the finally block frees only what was actually created.
         IntPtr crlContext = IntPtr.Zero;
         IntPtr certContext = IntPtr.Zero;
         // Length and buffer serve a two-pass CryptFormatObject call: size first, then text.
         int formattedLength = 0;
         StringBuilder formattedString = null;
         string strCRLReason = "";
         bool ret = false;
         const uint X509_ASN_ENCODING = 1;
         const uint PKCS_7_ASN_ENCODING = 0x10000;
         // Points into the CRL entry's extension array, which stays owned by the CRL context.
         IntPtr extPtr = IntPtr.Zero;

         try
         {
            // Revocation is set to NoCheck so the chain build works offline and only finds the
            // issuer.
            X509Chain chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            // An unbuildable chain, such as one with an untrusted root, counts as invalid.
            if (!chain.Build(x509))
               return false;

            // Acquire and verify the CRL context.
            crlContext = Win32.CertCreateCRLContext(
                X509_ASN_ENCODING,
                RawCRLData, (uint)RawCRLData.Length);

            if (crlContext.Equals(IntPtr.Zero))
               throw new Exception("Error Acquiring CRL Context");

            // The CRL must be signed by the issuer of the certificate.
            const uint CRYPT_VERIFY_CERT_SIGN_SUBJECT_CRL = 3;
            const uint CRYPT_VERIFY_CERT_SIGN_ISSUER_CERT = 2;
            // Element 1 is the direct issuer; a single-element chain means a self-signed
            // certificate, which is taken as its own issuer.
            X509Certificate2 issuer = chain.ChainElements.Count > 1
               ? chain.ChainElements[1].Certificate
               : chain.ChainElements[0].Certificate;
            // Subject type 3 passes the CRL context and issuer type 2 passes issuer.Handle as a
            // certificate context.
            if (!CryptVerifyCertificateSignatureEx(IntPtr.Zero, X509_ASN_ENCODING,
                                                   CRYPT_VERIFY_CERT_SIGN_SUBJECT_CRL, crlContext,
                                                   CRYPT_VERIFY_CERT_SIGN_ISSUER_CERT, issuer.Handle,
                                                   0, IntPtr.Zero))
               throw new Exception(String.Concat("CRL signature verification error #", Marshal.GetLastWin32Error()));

            // The CRL must not be past its next-update time (pCrlInfo follows dwCertEncodingType, pbCrlEncoded, cbCrlEncoded).
            if (CertVerifyCRLTimeValidity(IntPtr.Zero, Marshal.ReadIntPtr(crlContext, 3 * IntPtr.Size)) > 0)
               throw new Exception("CRL has expired");

            // Acquire and verify the Signer certificate context.
            certContext = Win32.CertCreateCertificateContext(
                X509_ASN_ENCODING | PKCS_7_ASN_ENCODING,
                x509.GetRawCertData(), x509.GetRawCertData().Length);

            if (certContext.Equals(IntPtr.Zero))
               throw new Exception("Error Acquiring Certificate Context");

            // Look up the certificate in the CRL.

            IntPtr pCrlEntry = IntPtr.Zero;
            // With flags 0 the call returns true whenever the search runs; a zero entry pointer
            // then means the serial is not listed, so the certificate passes.
            if (Win32.CertFindCertificateInCRL(certContext, crlContext, 0, IntPtr.Zero, ref pCrlEntry))
            {
               // Found the serial number in the CRL.
               if (pCrlEntry == IntPtr.Zero)
                  return true;
               // Copies the native entry so its extension count and array can be read.
               Win32.CRL_ENTRY CrlEntry = (Win32.CRL_ENTRY)Marshal.PtrToStructure(pCrlEntry, typeof(Win32.CRL_ENTRY));

               // Obtain the CRL_EXTENSION associated with this CRL_ENTRY.
               extPtr = Win32.CertFindExtension(Win32.szOID_CRL_REASON_CODE,
                                                CrlEntry.cExtension,
                                                CrlEntry.rgExtension);
               // A listed entry with no reason code extension is treated as revoked.
               if (extPtr.Equals(IntPtr.Zero))
                  return false;

               Win32.CERT_EXTENSION extData = (Win32.CERT_EXTENSION)Marshal.PtrToStructure(extPtr, typeof(Win32.CERT_EXTENSION));

               // Get the length needed for the formatted data.
               formattedLength = 0;
               formattedString = null;
               // The first call passes a null buffer so formattedLength receives the needed size.
               ret = Win32.CryptFormatObject(X509_ASN_ENCODING,
                                            0,
                                            0,
                                            IntPtr.Zero,
                                            Win32.szOID_CRL_REASON_CODE,
                                            extData.Value.pbData,
                                            extData.Value.cbData,
                                            null,
                                            ref formattedLength);
               if (!ret)
                  throw new Exception(String.Concat("CryptFormatObject error #", Marshal.GetLastWin32Error()));

               // Format the data.
               formattedString = new StringBuilder(formattedLength);
               // The second call fills a buffer of exactly that size.
               ret = Win32.CryptFormatObject(X509_ASN_ENCODING,
                                            0,
                                            0,
                                            IntPtr.Zero,
                                            Win32.szOID_CRL_REASON_CODE,
                                            extData.Value.pbData,
                                            extData.Value.cbData,
                                            formattedString,
                                            ref formattedLength);
               if (!ret)
                  throw new Exception(String.Concat("CryptFormatObject error #", Marshal.GetLastWin32Error()));


               // The reason code becomes readable text, which is then searched for the
               // removeFromCRL name.
               strCRLReason = formattedString.ToString();

               // A removeFromCRL entry means the certificate is no longer revoked
               return !(strCRLReason.IndexOf("removeFromCRL") == -1);
            }

            // A false return from CertFindCertificateInCRL means the search itself failed.
            throw new Exception("CRL Search Failed");
         }
         catch (Exception exp)
         {
            throw exp;
         }
         finally
         {
            // Free context handles
            if (!crlContext.Equals(IntPtr.Zero))
               Win32.CertFreeCRLContext(crlContext);
            if (!certContext.Equals(IntPtr.Zero))
               CertFreeCertificateContext(certContext);
         }
      }
   }
}
