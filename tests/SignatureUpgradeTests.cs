/*
 * Checks the PKCS#7 and XML-DSig upgrade classes on raw signatures from one shared TestKey over a
 * fixed document. A PKCS#1 signature made by Key.Sign is wrapped with its certificate into CMS,
 * either attached or detached, and then verified. On the XML path, the bytes InitSign returns are
 * signed outside the class, and the raw signature goes back to UpgradeSignature on the same
 * object.
 */
using System.Collections;
using System.Text;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.X509.Store;
using RalreLia.AE.Signature.CMS;
using RalreLia.AE.Signature.XML;
using Xunit;

namespace Security.Tests
{
    public class SignatureUpgradeTests
    {
        /// <summary>
        /// One key serves every test in the class; it is created when the class is first used.
        /// </summary>
        static readonly TestKey Key = new TestKey("Signer");
        static readonly byte[] Data = Encoding.ASCII.GetBytes("document to sign");

        [Fact]
        public void Pkcs7UpgradeOfPkcs1SignatureVerifies()
        {
            var upgrade = new PKCS7SignatureUpgrade();
            // A final argument of false gives a signature that verifies on its own; true, below,
            // gives a detached one that needs the data passed back in.
            byte[] attached = upgrade.UpgradeSignature(Key.Sign(Data), Key.Certificate, Data, false);
            Assert.True(upgrade.verifyPKCS7(attached));
            byte[] detached = upgrade.UpgradeSignature(Key.Sign(Data), Key.Certificate, Data, true);
            Assert.True(upgrade.verifyPKCS7(Data, detached));
            // The detached signature fails against different content.
            Assert.False(upgrade.verifyPKCS7(Encoding.ASCII.GetBytes("other document"), detached));
        }

        [Fact]
        public void Pkcs7UpgradeOfWrongSignatureIsRefused()
        {
            var upgrade = new PKCS7SignatureUpgrade();
            byte[] wrong = Key.Sign(Encoding.ASCII.GetBytes("something else"));
            // A signature over other data still gets wrapped, but verification refuses it.
            Assert.False(upgrade.verifyPKCS7(upgrade.UpgradeSignature(wrong, Key.Certificate, Data, false)));
        }

        [Fact]
        public void Pkcs7WithoutSignerOrSignerCertificateIsRefused()
        {
            var upgrade = new PKCS7SignatureUpgrade();
            // A CMS structure that has content but no signers must not verify, with or without the
            // data passed in.
            CmsSignedData unsigned = new CmsSignedDataGenerator().Generate(new CmsProcessableByteArray(Data), true);
            Assert.False(upgrade.verifyPKCS7(unsigned.GetEncoded()));
            Assert.False(upgrade.verifyPKCS7(Data, unsigned.GetEncoded()));
            IX509Store none = X509StoreFactory.Create("Certificate/Collection", new X509CollectionStoreParameters(new ArrayList()));
            CmsSignedData signed = new CmsSignedData(upgrade.UpgradeSignature(Key.Sign(Data), Key.Certificate, Data, false));
            // Keeping the signer but removing every certificate leaves nothing to check the
            // signature with, so verification returns false.
            Assert.False(upgrade.verifyPKCS7(CmsSignedData.ReplaceCertificatesAndCrls(signed, none, none, null).GetEncoded()));
        }

        [Fact]
        public void XmlDSigRoundTripAndChangedDocument()
        {
            var upgrade = new XMLSignatureUpgrade();
            byte[] toSign = upgrade.InitSign(Encoding.UTF8.GetBytes("<doc><payee>Zoë</payee><amount>100</amount></doc>"), Key.Certificate);
            // UpgradeSignature uses the state InitSign left on this instance, so both calls must
            // go to the same object.
            byte[] signed = upgrade.UpgradeSignature(Key.Sign(toSign));
            // The non-ASCII payee text survives the round trip as UTF-8.
            Assert.Contains("<payee>Zoë</payee>", Encoding.UTF8.GetString(signed));
            // A fresh instance verifies, so verification depends only on the signed bytes.
            var verifier = new XMLSignatureUpgrade();
            Assert.True(verifier.VerifyXmlDSig(signed));
            string changed = Encoding.UTF8.GetString(signed).Replace(">100<", ">900<");
            Assert.False(verifier.VerifyXmlDSig(Encoding.UTF8.GetBytes(changed)));
        }
    }
}
