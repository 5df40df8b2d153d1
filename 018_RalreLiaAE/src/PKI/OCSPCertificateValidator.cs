/*
 * Checks online whether a user certificate has been revoked, by asking an OCSP responder about its
 * serial number under a given CA. ValidateCertificateOCSP builds a DER request with
 * GetOcspPackage, which attaches a fresh random nonce from GetExtentions. It posts the request
 * over HTTP and buffers the whole reply. The reply is first checked by VerifyOcspResponse, which
 * relies on IsSignedByIssuer, and only then read by MakeOcspResponse. A good status returns true,
 * while revoked, unknown and failed responses surface as exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;

namespace RalreLia.AE.PKI
{
    internal class OCSPCertificateValidator
    {
        #region OCSP Check
        /// <summary>
        /// implements the actual OCSP checking
        /// </summary>
        /// <param name="ocspUrl">OCSP server URL</param>
        /// <param name="usrCertSerialNumber">user certificate serial number in hex representation</param>
        /// <param name="caCert">the CA certificate</param>
        /// <returns>true if the user certificate is valid, false otherwise</returns>        
        public static Boolean ValidateCertificateOCSP(String ocspUrl, String usrCertSerialNumber, X509Certificate2 caCert)
        {
            X509CertificateParser parser = new X509CertificateParser();
            // The CA certificate is parsed again from its raw DER into a BouncyCastle certificate,
            // because the OCSP classes work with that type.
            Org.BouncyCastle.X509.X509Certificate caCertBouncy = parser.ReadCertificate(caCert.GetRawCertData());

            // The serial number is parsed in base 16, so it must be plain hex digits; for example
            // "1A2B" gives 6699.
            Org.BouncyCastle.Math.BigInteger usrBigIntegerSerialNumber = new Org.BouncyCastle.Math.BigInteger(usrCertSerialNumber, 16);

            Stream requestStr = null;
            Stream responseStr = null;

            try
            {
                // setup request
                HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(ocspUrl);
                httpRequest.Method = "POST";
                httpRequest.ContentType = "application/ocsp-request";
                requestStr = httpRequest.GetRequestStream();

                // create OCSP package
                byte[] ocspPackage = GetOcspPackage(usrBigIntegerSerialNumber, caCertBouncy);

                // write request to the server
                requestStr.Write(ocspPackage, 0, ocspPackage.Length);
                requestStr.Flush();
                // The body is written and the request stream closed before GetResponse, which
                // HttpWebRequest requires for a POST.
                requestStr.Close();

                // read response from server
                WebResponse ocspResponse = httpRequest.GetResponse();
                responseStr = ocspResponse.GetResponseStream();
                MemoryStream responseBuffer = new MemoryStream();
                responseStr.CopyTo(responseBuffer);
                // The reply is buffered in full because its bytes are parsed twice: once to verify
                // it and once to read the status.
                byte[] responseBytes = responseBuffer.ToArray();

                // check signature, nonce and certificate id - will throw OcspException if problem
                VerifyOcspResponse(responseBytes, ocspPackage, caCertBouncy);

                // analyze response - will throw OcspException exeption if problem
                return MakeOcspResponse(new MemoryStream(responseBytes));
            }
            finally
            {
                // Both streams are closed on every exit, including when a web or OCSP exception is
                // thrown.
                if (requestStr != null)
                {
                    requestStr.Close();
                }
                if (responseStr != null)
                {
                    responseStr.Close();
                }
            }
        }

        /// <summary>
        /// creates the package to be sent to the OCSP server
        /// </summary>
        /// <param name="serialNr">user certificate serial number as a BigInteger</param>
        /// <param name="caCert">CA certificate</param>
        /// <returns>package OCSP package as a byte array</returns>
        private static byte[] GetOcspPackage(Org.BouncyCastle.Math.BigInteger serialNr, Org.BouncyCastle.X509.X509Certificate caCert)
        {
            OcspReqGenerator ocspReqGen = new OcspReqGenerator();
            // The first argument names the hash algorithm for the issuer name and key hashes in
            // the CertificateID. VerifyOcspResponse later compares the response's CertID with this
            // one.
            CertificateID certId = new CertificateID("1.3.14.3.2.26", caCert, serialNr);
            ocspReqGen.AddRequest(certId);

            // Only the nonce extension is attached.
            ocspReqGen.SetRequestExtensions(GetExtentions());

            OcspReq ocspReq = ocspReqGen.Generate();
            return ocspReq.GetEncoded();
        }

        /// <summary>
        /// generate extentions to be set for the OCSP request object
        /// </summary>
        /// <returns>a X509Extentions object with appropriate extentions set</returns>
        private static X509Extensions GetExtentions()
        {
            System.Collections.ArrayList oids = new System.Collections.ArrayList();
            System.Collections.ArrayList values = new System.Collections.ArrayList();

            // nonce 
            byte[] nonce = new byte[16];
            Org.BouncyCastle.Security.SecureRandom random = new Org.BouncyCastle.Security.SecureRandom();
            // A new 16-byte nonce is drawn for every request from a cryptographic generator, so a
            // response carrying an older nonce fails the comparison in VerifyOcspResponse.
            random.NextBytes(nonce);

            oids.Add(OcspObjectIdentifiers.PkixOcspNonce);
            // The nonce is wrapped twice: the extension value is an octet string whose content is
            // the DER encoding of an octet string holding the 16 bytes. The extension is marked
            // non-critical.
            values.Add(new Org.BouncyCastle.Asn1.X509.X509Extension(false, new DerOctetString(new DerOctetString(nonce))));

            return new X509Extensions(oids, values);
        }

        /// <summary>
        /// verifies that a successful OCSP response is signed by the CA or by a responder certified by the CA,
        /// that it answers the request that was sent and that it carries the nonce of that request if any
        /// </summary>
        /// <param name="responseBytes">encoded OCSP response</param>
        /// <param name="requestBytes">encoded OCSP request</param>
        /// <param name="caCert">CA certificate</param>
        private static void VerifyOcspResponse(byte[] responseBytes, byte[] requestBytes, Org.BouncyCastle.X509.X509Certificate caCert)
        {
            OcspResp resp = new OcspResp(responseBytes);
            // A non-successful response carries no signed body, so the checks are skipped and
            // MakeOcspResponse reports the status instead.
            if (resp.Status != OCSPRespGenerator.Successful)
            {
                return;
            }
            BasicOcspResp bor = resp.GetResponseObject() as BasicOcspResp;
            // A body that is not a basic response is rejected in the same way as a bad signature.
            if (bor == null || !IsSignedByIssuer(bor, caCert))
            {
                throw new OcspException("OCSP response signature could not be verified");
            }

            OcspReq req = new OcspReq(requestBytes);
            Org.BouncyCastle.Asn1.X509.X509Extension reqNonce = req.RequestExtensions == null ? null : req.RequestExtensions.GetExtension(OcspObjectIdentifiers.PkixOcspNonce);
            Org.BouncyCastle.Asn1.X509.X509Extension respNonce = bor.ResponseExtensions == null ? null : bor.ResponseExtensions.GetExtension(OcspObjectIdentifiers.PkixOcspNonce);
            // Nonces are compared only when both request and response carry one; a mismatch means
            // the answer belongs to a different request.
            if (reqNonce != null && respNonce != null && !reqNonce.Value.Equals(respNonce.Value))
            {
                throw new OcspException("OCSP response nonce does not match the request");
            }

            SingleResp[] responses = bor.Responses;
            // The request holds one CertificateID, so the first single response must answer
            // exactly that certificate; an empty list is rejected.
            if (responses.Length == 0 || !responses[0].GetCertID().Equals(req.GetRequestList()[0].GetCertID()))
            {
                throw new OcspException("OCSP response does not match the requested certificate");
            }
        }

        /// <summary>
        /// checks whether the OCSP response is signed by the CA or by an OCSP signing certificate issued by the CA
        /// </summary>
        private static Boolean IsSignedByIssuer(BasicOcspResp bor, Org.BouncyCastle.X509.X509Certificate caCert)
        {
            // The first accepted case is that the CA's own key signed the response.
            if (bor.Verify(caCert.GetPublicKey()))
            {
                return true;
            }
            // Otherwise, a responder certificate embedded in the response must be signed by the
            // CA, be valid now, list the OCSP signing key usage and have signed the response
            // itself.
            foreach (Org.BouncyCastle.X509.X509Certificate cert in bor.GetCerts())
            {
                try
                {
                    // Verify and CheckValidity throw on failure; the empty catch then skips this
                    // certificate and moves on to the next.
                    cert.Verify(caCert.GetPublicKey());
                    cert.CheckValidity();
                    System.Collections.IList eku = cert.GetExtendedKeyUsage();
                    if (eku != null && eku.Contains(KeyPurposeID.IdKPOcspSigning.Id) && bor.Verify(cert.GetPublicKey()))
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// Parse HTTP response from the OCSP server and analyze. The signature is checked before this method
        /// is called. Just returns the enriched certificate whether it is revoked or not    
        /// </summary>
        /// <param name="inStr">inStr OCSP stream returned from the OCSP server</param>
        /// <returns>true if the user certificate is valid, false otherwise</returns>
        private static Boolean MakeOcspResponse(Stream inStr)
        {
            OcspResp or = new OcspResp(inStr);
            BasicOcspResp bor = (BasicOcspResp)or.GetResponseObject();

            // Non-successful responses pass VerifyOcspResponse unchecked, so they are stopped here
            // with the status number in the message.
            if (or.Status != OCSPRespGenerator.Successful)
            {
                throw new OcspException("OCSP response status: " + or.Status);
            }
            SingleResp[] singleResp = bor.Responses;
            // Only the first single response is read, because the request asked about a single
            // certificate.
            SingleResp sresp = singleResp[0];
            Object certStatus = sresp.GetCertStatus();

            // BouncyCastle reports a good status as null, which is the only path that returns
            // true.
            if (certStatus == null)
            {
                return true;
            }

            if (certStatus is RevokedStatus)
            {
                // Revoked and unknown are raised as plain Exception with a short message rather
                // than OcspException, so callers must catch Exception to see them.
                throw new Exception("REVOKED");
            }

            if (certStatus is UnknownStatus)
            {
                throw new Exception("UNKNOWN");
            }
            // Any other status object yields false.
            return false;
        }
        #endregion
   
    }

}
