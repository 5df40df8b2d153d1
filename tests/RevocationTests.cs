/*
 * Checks certificate revocation against a test CA served over HTTP on 127.0.0.1. A background
 * thread answers every POST as an OCSP request and every other request with the CA's CRL. Issue
 * mints holder certificates whose CRL distribution point is the listener's own address, so the
 * facade's CDP lookup fetches the CRL from Serve. Serial 666 is revoked in both the CRL and the
 * OCSP answers, and any other serial is good. xUnit builds a fresh instance per test, so each test
 * has its own CA, port and listener, and Dispose closes the listener.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.X509;
using RalreLia.AE.Exceptions;
using RalreLia.AE.PKI;
using Xunit;
using BcCert = Org.BouncyCastle.X509.X509Certificate;

namespace Security.Tests
{
    /// <summary>A CA with a CRL distribution point and an OCSP responder on 127.0.0.1.</summary>
    public class RevocationTests : IDisposable
    {
        readonly TestKey ca = new TestKey("Test CA");
        readonly BcCert caCert;
        readonly HttpListener listener = new HttpListener();
        readonly string baseUrl;
        /// <summary>
        /// The single serial that both the CRL and the OCSP responder report as revoked.
        /// </summary>
        readonly BigInteger revokedSerial = BigInteger.ValueOf(666);

        public RevocationTests()
        {
            caCert = new X509CertificateParser().ReadCertificate(ca.Certificate.RawData);
            int port = AeosServerProcess.FreePort();
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // The thread is a background thread, so a listener blocked in GetContext cannot keep
            // the process alive. It stops once Dispose closes the listener.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Signs a CRL as the CA, issued an hour ago, with the revoked serial listed. nextUpdate
        /// decides whether the CRL is current; a time in the past yields an expired CRL.
        /// </summary>
        X509Crl Crl(DateTime nextUpdate)
        {
            var gen = new X509V2CrlGenerator();
            gen.SetIssuerDN(caCert.SubjectDN);
            gen.SetThisUpdate(DateTime.UtcNow.AddHours(-1));
            gen.SetNextUpdate(nextUpdate);
            gen.AddCrlEntry(revokedSerial, DateTime.UtcNow.AddHours(-1), CrlReason.KeyCompromise);
            return gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ca.Pair.Private));
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is closed, and that ends the thread.
                try { ctx = listener.GetContext(); } catch { return; }
                byte[] body;
                if (ctx.Request.HttpMethod == "POST")
                {
                    // The request body is read in full, using the declared content length.
                    var req = new OcspReq(new BinaryReader(ctx.Request.InputStream).ReadBytes((int)ctx.Request.ContentLength64));
                    var gen = new BasicOcspRespGenerator(ca.Pair.Public);
                    // Only the first certificate ID in the request is answered; a null status in
                    // the BouncyCastle generator means good.
                    CertificateID id = req.GetRequestList()[0].GetCertID();
                    gen.AddResponse(id, id.SerialNumber.Equals(revokedSerial) ? new RevokedStatus(DateTime.UtcNow, 1) : null);
                    // The request's nonce is copied into the response extensions, so a client that
                    // checks nonces can match it.
                    var ext = req.RequestExtensions.GetExtension(OcspObjectIdentifiers.PkixOcspNonce);
                    gen.SetResponseExtensions(new X509Extensions(new ArrayList { OcspObjectIdentifiers.PkixOcspNonce }, new ArrayList { ext }));
                    var basic = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ca.Pair.Private), null, DateTime.UtcNow);
                    body = new OCSPRespGenerator().Generate(OCSPRespGenerator.Successful, basic).GetEncoded();
                }
                else body = Crl(DateTime.UtcNow.AddDays(1)).GetEncoded();
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>
        /// Each issued certificate carries a newly generated holder key and a non-critical CRL
        /// distribution point at baseUrl plus ca.crl.
        /// </summary>
        X509Certificate2 Issue(BigInteger serial)
        {
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(serial);
            gen.SetIssuerDN(caCert.SubjectDN);
            gen.SetSubjectDN(new X509Name("CN=Holder " + serial));
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(new TestKey("Holder").Pair.Public);
            var uri = new GeneralNames(new GeneralName(GeneralName.UniformResourceIdentifier, baseUrl + "ca.crl"));
            gen.AddExtension(X509Extensions.CrlDistributionPoints, false,
                new CrlDistPoint(new[] { new DistributionPoint(new DistributionPointName(uri), null, null) }));
            return new X509Certificate2(gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", ca.Pair.Private)).GetEncoded());
        }

        [Fact]
        public void CrlFromTheDistributionPointAndOfflineCrl()
        {
            var pki = new PKIFacade();
            Assert.True(pki.ValidateCertificateCDP(Issue(BigInteger.ValueOf(5))));
            Assert.False(pki.ValidateCertificateCDP(Issue(revokedSerial)));
            Assert.False(pki.ValidateCertificateOffline(Issue(revokedSerial), Crl(DateTime.UtcNow.AddDays(1))));
            // A CRL whose next update was a minute ago is rejected with the expiry code rather
            // than used.
            var expired = Assert.Throws<MiddlewareException>(() => pki.ValidateCertificateOffline(Issue(BigInteger.ValueOf(5)), Crl(DateTime.UtcNow.AddMinutes(-1))));
            Assert.Equal(ErrorCodes.E_PKI_CRL_EXPIRED, expired.Code);
            // The CA certificate has no distribution-point extension, so the CDP check has nowhere
            // to fetch a CRL from.
            Assert.Equal(ErrorCodes.E_PKI_CDP_NOT_FOUND, Assert.Throws<MiddlewareException>(() => pki.ValidateCertificateCDP(ca.Certificate)).Code);
        }

        [Fact]
        public void OcspAnswersGoodOrRevoked()
        {
            var pki = new PKIFacade();
            Assert.True(pki.ValidateCertificateOCSP(Issue(BigInteger.ValueOf(5)), ca.Certificate, baseUrl));
            // Throws<Exception> requires the exact base type, so the revoked case must throw a
            // plain Exception whose message is REVOKED.
            Assert.Equal("REVOKED", Assert.Throws<Exception>(() => pki.ValidateCertificateOCSP(Issue(revokedSerial), ca.Certificate, baseUrl)).Message);
            var other = new TestKey("Other CA");
            // With an unrelated issuer certificate the call must fail with an exception of any
            // type.
            Assert.ThrowsAny<Exception>(() => pki.ValidateCertificateOCSP(Issue(BigInteger.ValueOf(5)), other.Certificate, baseUrl));
        }

        public void Dispose() => listener.Close();
    }
}
