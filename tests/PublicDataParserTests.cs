/*
 * Drives the public-data parser in two ways: by running its private Main over a folder of Base64
 * EF files and reading what it prints, and by calling the parser object directly with a root
 * certificate. Tlv builds the byte layout. SignedEF wraps fields in an outer TLV whose signature
 * also covers the ID-number file. RunMain swaps the process's current directory and console writer
 * for one call, so it relies on parallel test runs being turned off in TestKeys.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using RalreLia.AE.PublicData;
using Xunit;

namespace Security.Tests
{
    public class PublicDataParserTests
    {
        /// <summary>
        /// Encodes a two-byte big-endian tag, a two-byte big-endian length and then the value, so
        /// the length must stay below 65536; for example Tlv(0xE102, "012345678") yields E1 02 00
        /// 09 followed by the nine bytes.
        /// </summary>
        static byte[] Tlv(int tag, byte[] value) =>
            new byte[] { (byte)(tag >> 8), (byte)tag, (byte)(value.Length >> 8), (byte)value.Length }.Concat(value).ToArray();

        /// <summary>
        /// The text is encoded as UTF-8 before wrapping, so the length counts bytes, not
        /// characters.
        /// </summary>
        static byte[] Tlv(int tag, string value) => Tlv(tag, Encoding.UTF8.GetBytes(value));

        /// <summary>An EF as the card holds it: one outer TLV whose fields end in the signature TLV;
        /// the signature covers the EF_IDN_CN file, then the outer header and the fields.</summary>
        static byte[] SignedEF(TestKey key, byte[] idnCn, int tag, int sigTag, byte[] fields)
        {
            // This is the header of the finished EF, computed before the signature exists. Its
            // length is the fields plus the signature TLV's four-byte header plus 128 signature
            // bytes, the size a 1024-bit TestKey produces. For EF_SigImage's seven-byte field the
            // length is 139, so the header ends 00 8B.
            byte[] header = Tlv(tag, new byte[fields.Length + 4 + 128]).Take(4).ToArray();
            // Signs with TestKey's default SHA1withRSA.
            byte[] sig = key.Sign(idnCn.Concat(header).Concat(fields).ToArray());
            return Tlv(tag, fields.Concat(Tlv(sigTag, sig)).ToArray());
        }

        /// <summary>
        /// Stores the EF as Base64 text at dir joined with the Windows-style EFs folder and the
        /// name, the same joining the test uses for EF_IDN_CN; RunMain later makes dir the current
        /// directory.
        /// </summary>
        static void Write(string dir, string name, byte[] ef) =>
            File.WriteAllText(Path.Combine(dir, @"C:\TEMP\EFs\" + name), Convert.ToBase64String(ef));

        static string RunMain(string dir)
        {
            // The current directory and console writer are saved first so the finally block can
            // restore them even when Main throws through Invoke.
            string cwd = Directory.GetCurrentDirectory();
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            try
            {
                Directory.SetCurrentDirectory(dir);
                Console.SetOut(output);
                // Main is private and takes no parameters, so it is reached by reflection and
                // invoked with no arguments; whatever it prints lands in output.
                typeof(PublicDataParser).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                Console.SetOut(stdout);
                Directory.SetCurrentDirectory(cwd);
            }
            return output.ToString();
        }

        [Fact]
        public void MainChecksEachFileAgainstTheSigningCertificates()
        {
            var key = new TestKey("Data Signing");
            string dir = TestKey.TempDir();
            // The only certificate in the signing-certificate folder belongs to the key that signs
            // every EF below, so each check should pass.
            Directory.CreateDirectory(Path.Combine(dir, @"C:\TEMP\data_signing_certs"));
            File.WriteAllBytes(Path.Combine(dir, @"C:\TEMP\data_signing_certs", "signing.cer"), key.Certificate.RawData);

            byte[] idnCn = Tlv(0x3202, Tlv(0xE101, "784198012345678").Concat(Tlv(0xE102, "012345678")).ToArray());
            File.WriteAllText(Path.Combine(dir, @"C:\TEMP\EFs\EF_IDN_CN.txt"), Convert.ToBase64String(idnCn));
            Write(dir, "EF_SigImage.txt", SignedEF(key, idnCn, 0x3205, 0x6733, Tlv(0x6732, new byte[] { 1, 2, 3 })));
            Write(dir, "EF_HomeAddress.txt", SignedEF(key, idnCn, 0x3203, 0x6215, Tlv(0xE20B, "Dubai")));
            Write(dir, "EF_WorkAddress.txt", SignedEF(key, idnCn, 0x3204, 0x632B, Tlv(0xE319, "Abu Dhabi")));
            Write(dir, "EF_Photo.txt", SignedEF(key, idnCn, 0x3201, 0x6204, Tlv(0x6203, new byte[] { 0xFF, 0xD8 })));
            Write(dir, "EF_Mod.txt", SignedEF(key, idnCn, 0x3202, 0x651E, Tlv(0x2515, new byte[] { 7 })));
            byte[] nonMod = SignedEF(key, idnCn, 0x3202, 0x6312, Tlv(0xE30B, "Ahmed Ali").Concat(Tlv(0xE30C, "M")).ToArray());
            Write(dir, "EF_NonMod.txt", nonMod);

            string output = RunMain(dir);
            Assert.Contains("CN: 012345678", output);
            Assert.Contains("IDN: 784198012345678", output);
            // Six signed EFs were written, so exactly six lines must report a passing check.
            Assert.Equal(6, output.Split('\n').Count(l => l.Contains("signature validation: True")));
            Assert.Contains("Full Name: Ahmed Ali", output);

            // Index 8 is the first byte of the first field's value, past the outer four-byte
            // header and that field's own four-byte header. Flipping one bit there keeps the
            // layout intact but breaks the signature.
            nonMod[8] ^= 0x01;
            Write(dir, "EF_NonMod.txt", nonMod);
            Assert.Contains("NonModifiableData signature validation: False", RunMain(dir));
        }

        [Fact]
        public void OnceTheRootCertificateIsReadOnlySigningCertificatesItIssuedAreTrusted()
        {
            var root = new TestKey("Root CA");
            var issued = new TestKey("Data Signing", root);
            var selfMade = new TestKey("Data Signing");
            string dir = TestKey.TempDir();
            File.WriteAllBytes(Path.Combine(dir, "issued.cer"), issued.Certificate.RawData);
            File.WriteAllBytes(Path.Combine(dir, "self-made.cer"), selfMade.Certificate.RawData);
            byte[] idnCn = Tlv(0x3202, Tlv(0xE101, "784198012345678").Concat(Tlv(0xE102, "012345678")).ToArray());
            // The parser gets the ID-number file and the folder that holds both data-signing
            // certificates.
            var parser = new PublicDataParser(Convert.ToBase64String(idnCn), dir);
            string photo(TestKey key) => Convert.ToBase64String(SignedEF(key, idnCn, 0x3201, 0x6204, Tlv(0x6203, new byte[] { 0xFF, 0xD8 })));
            // Before any root certificate is loaded, a self-signed data-signing certificate from
            // the folder is enough for the photo check to pass.
            Assert.True(parser.parsePhotography(photo(selfMade)));

            // The root certificate goes inside a 0x3900 TLV, with four zero bytes ahead of its DER
            // encoding.
            parser.parseRootCertificate(Convert.ToBase64String(Tlv(0x3900, new byte[4].Concat(root.Certificate.RawData).ToArray())));
            Assert.True(parser.parsePhotography(photo(issued)));
            // Once the root is loaded, the self-signed certificate no longer verifies, while the
            // one the root issued does.
            Assert.False(parser.parsePhotography(photo(selfMade)));
        }
    }
}
