/*
 * Provides throwaway RSA keys with X.509 certificates, a signing helper and unique temporary
 * folders for the other test classes. The assembly attribute turns off parallel test runs. Other
 * tests need this because they change the current directory, the console writer and an environment
 * variable for the whole process.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    /// <summary>Self-made RSA keys and certificates for the tests.</summary>
    public class TestKey
    {
        public AsymmetricCipherKeyPair Pair;
        public X509Certificate2 Certificate;

        /// <summary>A key whose certificate the issuer signs, or that signs its own.</summary>
        public TestKey(string cn, TestKey issuer = null)
        {
            var gen = new RsaKeyPairGenerator();
            // 1024-bit keys give 128-byte signatures, the size SignedEF in the parser tests
            // assumes.
            gen.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            Pair = gen.GenerateKeyPair();
            var cg = new X509V3CertificateGenerator();
            var name = new X509Name("CN=" + cn);
            // The serial number comes from the local clock's ticks.
            cg.SetSerialNumber(BigInteger.ValueOf(DateTime.Now.Ticks));
            // With an issuer, its certificate's subject becomes the issuer name and its private
            // key signs below; without one, the certificate is self-signed.
            cg.SetIssuerDN(issuer == null ? name : new X509Name(issuer.Certificate.Subject));
            cg.SetSubjectDN(name);
            cg.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            cg.SetNotAfter(DateTime.UtcNow.AddYears(1));
            cg.SetPublicKey(Pair.Public);
            Certificate = new X509Certificate2(cg.Generate(new Asn1SignatureFactory("SHA256WITHRSA", (issuer ?? this).Pair.Private)).GetEncoded());
        }

        /// <summary>
        /// Produces a raw PKCS#1 signature over data, by default SHA-1 with RSA, through
        /// BouncyCastle's lookup of a signer by algorithm name.
        /// </summary>
        public byte[] Sign(byte[] data, string algorithm = "SHA1withRSA")
        {
            ISigner signer = SignerUtilities.GetSigner(algorithm);
            signer.Init(true, Pair.Private);
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        public static string TempDir()
        {
            // The GUID in N format is 32 hex digits with no hyphens, so each call gets its own
            // folder.
            string dir = Path.Combine(Path.GetTempPath(), "sec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
