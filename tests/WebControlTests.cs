/*
 * Exercises two card controls end to end by launching a separate WebControlHost.exe under xvfb-run
 * with mono and comparing what each call prints against expected strings, decoded certificates,
 * verified RSA signatures or error codes. Each test creates a SimulatedCard, sometimes with a
 * transform applied to its text, and the host reads that card from the environment. Host gathers
 * the printed results in call order. Calls that need a server (PIN reset, genuineness, off-card
 * matching) are pointed at the local SMServer started in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RalreLia.AE.Exceptions;
using Xunit;

namespace Security.Tests
{
    /// <summary>The two web controls, each job run through the example host (under xvfb-run) as the README starts it.</summary>
    public class WebControlTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own server on its own
        /// port and stops it in Dispose.
        /// </summary>
        readonly SMServer.Server server;
        readonly string address;

        public WebControlTests()
        {
            int port = AeosServerProcess.FreePort();
            // The server is given the cards.txt that sits beside the test binaries.
            server = new SMServer.Server(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards.txt"));
            server.Start();
            // The trailing slash is part of the URL handed to the host's server-based calls.
            address = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose() => server.Stop();

        /// <summary>Runs the host with the calls on the card file in UAE_IDCARD_FILE; returns what each call returned.</summary>
        static string[] Host(string control, params string[] calls)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebControlHost.exe");
            // Each call is wrapped in double quotes so an argument with a space, such as "order
            // 7", reaches the host as one argument; -a lets xvfb-run pick a free display.
            var psi = new ProcessStartInfo("xvfb-run", "-a mono \"" + exe + "\" " + control + " " + string.Join(" ", calls.Select(c => "\"" + c + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            string output;
            using (Process p = Process.Start(psi))
            {
                // Stderr is drained asynchronously with an empty handler so a full error pipe
                // cannot stall the child while stdout is read to the end.
                p.ErrorDataReceived += (s, e) => { };
                p.BeginErrorReadLine();
                // Reading stdout to the end before WaitForExit keeps the two processes from
                // waiting on each other.
                output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            var values = new List<string>();
            // Only a line starting with the next expected call followed by " = " is taken, and the
            // rest of that line becomes its value. The +3 skips " = ". Other output lines are
            // passed over, so the values follow the order of the calls.
            foreach (string line in output.Split('\n'))
                if (values.Count < calls.Length && line.StartsWith(calls[values.Count] + " = "))
                    values.Add(line.Substring(calls[values.Count].Length + 3));
            // If any call printed no result, the whole output becomes the failure message.
            Assert.True(values.Count == calls.Length, output);
            return values.ToArray();
        }

        /// <summary>
        /// The host prints every result as text, so error codes are compared as their decimal
        /// strings.
        /// </summary>
        static string Code(int code) => code.ToString();

        static bool Verifies(SimulatedCard card, string cert, string data, string hexSignature)
        {
            // Loads the certificate file from the card's directory and uses its RSA public key.
            var rsa = (RSACryptoServiceProvider)new X509Certificate2(Path.Combine(card.Dir, cert)).PublicKey.Key;
            // Checks a SHA-1 RSA signature over the UTF-8 bytes of the data, after turning the
            // host's hex output back into bytes.
            return rsa.VerifyData(Encoding.UTF8.GetBytes(data), "SHA1", RalreLia.AE.Utils.Utils.HexToByteArray(hexSignature));
        }

        [Fact]
        public void DigitalSignatureInitializeAndDisconnect()
        {
            // After Disconnect, both PIN calls fail with E_UNKNOWN_ERROR even though Initialize
            // and Disconnect returned "".
            using (new SimulatedCard(discover: false))
                Assert.Equal(new[] { "", "", Code(ErrorCodes.E_UNKNOWN_ERROR), Code(ErrorCodes.E_UNKNOWN_ERROR) },
                    Host("DigitalSignatureActiveX", "Initialize()", "Disconnect()", "PKIChangePIN(1234,5678)", "PKIResetPIN(" + address + ",2468)"));
            // Cutting the card text before its "[card]" section leaves a reader with no card.
            using (new SimulatedCard(t => t.Substring(0, t.IndexOf("[card]")), discover: false))
                Assert.Equal(Code(ErrorCodes.E_NO_CARDS_PRESENT), Host("DigitalSignatureActiveX", "Initialize()")[0]);
            // With the variable cleared after the cards are disposed, the host finds no readers at
            // all.
            Environment.SetEnvironmentVariable("UAE_IDCARD_FILE", null);
            Assert.Equal(Code(ErrorCodes.E_NO_PCSC_READERS), Host("DigitalSignatureActiveX", "Initialize()")[0]);
        }

        [Fact]
        public void SignaturesVerifyAndAWrongPinGivesTheCode()
        {
            using (var card = new SimulatedCard(discover: false))
            {
                // AuthenticateWithPinCached takes no PIN, yet its signature must still verify
                // against auth.cer; 9999 is not the card's PIN.
                string[] r = Host("DigitalSignatureActiveX", "Initialize()", "SignData(1234,order 7)", "Authenticate(1234,login)",
                    "AuthenticateWithPinCached(again)", "SignData(9999,order 8)");
                Assert.True(Verifies(card, "sign.cer", "order 7", r[1]));
                Assert.True(Verifies(card, "auth.cer", "login", r[2]));
                Assert.True(Verifies(card, "auth.cer", "again", r[3]));
                Assert.Equal(Code(ErrorCodes.E_WRONG_PIN_2), r[4]);
            }
        }

        [Fact]
        public void CertificatesAsHex()
        {
            using (var card = new SimulatedCard(discover: false))
            {
                string[] r = Host("DigitalSignatureActiveX", "Initialize()", "ReadSignCertificate()", "ReadAuthCertificate()");
                // Each certificate comes back as hex of exactly the bytes of the matching .cer
                // file.
                Assert.Equal(File.ReadAllBytes(Path.Combine(card.Dir, "sign.cer")), RalreLia.AE.Utils.Utils.HexToByteArray(r[1]));
                Assert.Equal(File.ReadAllBytes(Path.Combine(card.Dir, "auth.cer")), RalreLia.AE.Utils.Utils.HexToByteArray(r[2]));
            }
        }

        [Fact]
        public void ChangedPinSigns()
        {
            using (var card = new SimulatedCard(discover: false))
            {
                // The second PIKChangePIN call still passes the old PIN 1234, which the first call
                // replaced.
                string[] r = Host("DigitalSignatureActiveX", "Initialize()", "PKIChangePIN(1234,5678)", "SignData(5678,x)", "PKIChangePIN(1234,1111)");
                Assert.Equal("", r[1]);
                Assert.True(Verifies(card, "sign.cer", "x", r[2]));
                Assert.Equal(Code(ErrorCodes.E_WRONG_PIN_2), r[3]);
            }
        }

        [Fact]
        public void ResetPinThroughTheServer()
        {
            using (var card = new SimulatedCard(discover: false))
            {
                // The reset goes through the local server; signing with the new PIN 2468 proves it
                // took effect.
                string[] r = Host("DigitalSignatureActiveX", "Initialize()", "PKIResetPIN(" + address + ",2468)", "SignData(2468,y)");
                Assert.Equal("", r[1]);
                Assert.True(Verifies(card, "sign.cer", "y", r[2]));
            }
        }

        [Fact]
        public void PublicDataInitializeContactOrContactless()
        {
            // By default the card answers only on contact, so InitializeContactless reports no
            // card.
            using (new SimulatedCard(discover: false))
                Assert.Equal(new[] { "", "", Code(ErrorCodes.E_NO_CARDS_PRESENT) },
                    Host("PublicDataActiveX", "Initialize()", "Disconnect()", "InitializeContactless()"));
            // Setting contactless = 1 reverses this: the contact Initialize now fails and the
            // contactless one succeeds.
            using (new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1"), discover: false))
                Assert.Equal(new[] { Code(ErrorCodes.E_NO_CARDS_PRESENT), "", "" },
                    Host("PublicDataActiveX", "Initialize()", "InitializeContactless()", "Disconnect()"));
        }

        [Fact]
        public void ReadPublicDataThenGetters()
        {
            using (var card = new SimulatedCard(discover: false))
            {
                string[] r = Host("PublicDataActiveX", "ReadPublicData(true,true,true,true,true)", "GetFullName()", "GetArabicFullName()",
                    "GetDateOfBirth()", "GetOccupation()", "GetPhotography()", "GetCardHolderData_SF5_Signature()",
                    "ReadPublicDataEx(true,false,true,true,true,true,true,true)", "GetHomeAddress_Email()", "GetPassportNumber()",
                    "ReadPublicDataEx(true,false,false,true,true,true,true,true)", "GetFullName()");
                // r[0] is the ReadPublicData result; the next four are the getters.
                Assert.Equal(new[] { "", "AHMED ALI", "أحمد علي", "14/05/1980", "00 11" }, r.Take(5));
                Assert.Equal(File.ReadAllBytes(Path.Combine(card.Dir, "photo.jpg")), RalreLia.AE.Utils.Utils.HexToByteArray(r[5]));
                // The first four characters of the stored value are dropped, and the spaces the
                // host puts in its output are removed before comparing.
                Assert.Equal(card.Value("CardHolderData_SF5_Signature").Substring(4), r[6].Replace(" ", ""));
                Assert.Equal(new[] { "", "ahmed.ali@example.ae", "P1234567" }, r.Skip(7).Take(3));
                // The getters answer from the last read, which read no name.
                Assert.Equal(new[] { "", "" }, r.Skip(10));
            }
        }

        [Fact]
        public void ContactlessReadsNeedTheCardsAccessData()
        {
            // Shared closing flags. The second flag is false, and the first already turns on the
            // read that GetFullName relies on.
            const string flags = ",true,false,true,false,false,false,false,false)";
            using (new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1"), discover: false))
            {
                string[] r = Host("PublicDataActiveX", "InitializeContactless()", "ReadPublicDataContactless(012345678,800514,301231" + flags, "GetFullName()",
                    "ReadPublicDataContactless(012345679,800514,301231" + flags,
                    "ReadPublicDataContactlessWithMRZData(IDARE0123456784784198012345678<<<8005147M3012310ARE<<<<<<<<<<<6" + flags, "GetIDNumber()",
                    "ReadPublicDataContactlessWithMRZData(IDARE0123456784784198012345678<<<8005157M3012310ARE<<<<<<<<<<<6" + flags);
                // Access data that differs from 012345678 in its last digit gives E_BAC, as does
                // an MRZ that differs from the accepted one in a single digit.
                Assert.Equal(new[] { "", "", "AHMED ALI", Code(ErrorCodes.E_BAC), "", "784198012345678", Code(ErrorCodes.E_BAC) }, r);
            }
        }

        [Fact]
        public void GenuinenessThroughTheServer()
        {
            // IsCardGenuine reports a boolean, while the Check calls return "" on success.
            using (new SimulatedCard(discover: false))
                Assert.Equal(new[] { "", "True", "", "" }, Host("PublicDataActiveX", "Initialize()", "IsCardGenuine(" + address + ")",
                    "CheckCardGenuine(" + address + ")", "CheckCardGenuineEx(" + address + ")"));
            // Changing one byte of SM.CardKey makes the two Check calls fail with different codes.
            using (new SimulatedCard(t => t.Replace("SM.CardKey = hex:3C1F", "SM.CardKey = hex:3C1E"), discover: false))
                Assert.Equal(new[] { "", Code(ErrorCodes.E_ID_APPLICATION_VERIFY_CIPHERED_PIN), Code(ErrorCodes.E_SM_CARD_NOT_GENUINE) },
                    Host("PublicDataActiveX", "Initialize()", "CheckCardGenuine(" + address + ")", "CheckCardGenuineEx(" + address + ")"));
        }

        [Fact]
        public void FamilyBookGetters()
        {
            // GetWife_FullName(1) is "" because the card's family book holds only one wife.
            using (new SimulatedCard(discover: false))
                Assert.Equal(new[] { "", "784198012345678", "AHMED", "14/05/1980", "MARIAM HASSAN", "", "سارة", "784198512345671" },
                    Host("PublicDataActiveX", "ReadFamilyBookData(true)", "GetFamilyHead_IDN()", "GetFamilyHead_FirstName()", "GetFamilyHead_DateOfBirth()",
                        "GetWife_FullName(0)", "GetWife_FullName(1)", "GetChild_FirstName_Ar(0)", "GetChild_MotherIDN(0)"));
        }

        [Fact]
        public void CaptureAndConvertOnTheSensor()
        {
            using (new SimulatedCard(discover: false))
            {
                // The capture on the simulated sensor yields a 64 by 64 image.
                string[] r = Host("PublicDataActiveX", "Initialize()", "CaptureAndConvert(10,10)", "CaptureImage(0,10,10)", "GetImageWidth()", "GetImageHeight()");
                Assert.Equal(new[] { "64", "64" }, r.Skip(3));
                // A 4096-byte image, one byte per pixel of 64 by 64, with every pixel at 128 has
                // no ridges to convert.
                string blank = Convert.ToBase64String(Enumerable.Repeat((byte)128, 4096).ToArray());
                string[] c = Host("PublicDataActiveX", "Initialize()", "ConvertImage(" + r[2] + ",64,64)", "ConvertImage(" + blank + ",64,64)");
                // Converting the captured image in a new host run must give the same template that
                // CaptureAndConvert returned.
                Assert.Equal(r[1], c[1]);
                Assert.True(Convert.FromBase64String(c[1]).Length > 30);
                Assert.Equal(Code(ErrorCodes.E_BIOMETRICS_CONVERSION), c[2]);
            }
        }

        [Fact]
        public void FingerprintBits()
        {
            // Two fingerprints are stored, with indices 9 and 10. The first and second index
            // getters agree with GetFingerIndex(1) and (2).
            using (new SimulatedCard(discover: false))
                Assert.Equal(new[] { "", "2", "9", "10", "9", "10" }, Host("PublicDataActiveX", "Initialize()", "GetNumberOfAvailableFingerprints()",
                    "GetFingerIndex(1)", "GetFingerIndex(2)", "GetFirstFingerIndex()", "GetSecondFingerIndex()"));
        }

        [Fact]
        public void MatchOffCardThroughTheServer()
        {
            using (new SimulatedCard(discover: false))
            {
                // Diagonal stripes, 64 by 64: a pixel's value depends on column plus row. For
                // example, i = 65 is column 1, row 1, so sin(1.6) is about 0.9996, giving 127 +
                // 119.95, which the cast truncates to 246. Values stay between 7 and 247.
                string stripes = Convert.ToBase64String(Enumerable.Range(0, 4096).Select(i => (byte)(127 + 120 * Math.Sin((i % 64 + i / 64) * 0.8))).ToArray());
                string[] t = Host("PublicDataActiveX", "Initialize()", "CaptureAndConvert(10,10)", "ConvertImage(" + stripes + ",64,64)");
                // Finger 10 with the sensor's template matches. The striped template against
                // finger 9 scores too low.
                Assert.Equal(new[] { "", "", "", Code(ErrorCodes.E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE) },
                    Host("PublicDataActiveX", "Initialize()", "MatchOffCard(" + address + ")", "MatchOffCard(" + address + ",10," + t[1] + ")",
                        "MatchOffCard(" + address + ",9," + t[2] + ")"));
            }
        }
    }
}
