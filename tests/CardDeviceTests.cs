/*
 * Tests of the middleware against a SimulatedCard, each built fresh and disposed within its using
 * block. Some constructors are given a text edit that turns contactless on. The tests cover
 * biometric templates matched on and off card and the on-card try counter with its blocking. They
 * also cover a contactless fingerprint read gated by card number, birth date and expiry, MIFARE
 * emulation blocks and keys, and the identity containers with their PINs, keys and access
 * conditions. card.Value reads back named state of the simulated card so that writes and counters
 * can be checked directly.
 */
using System;
using System.IO;
using System.Text;
using RalreLia.AE.Biometrics;
using RalreLia.AE.Biometrics.Exceptions;
using RalreLia.AE.Containers;
using RalreLia.AE.Exceptions;
using RalreLia.AE.Mifare;
using RalreLia.AE.ReadersMgt;
using Xunit;

namespace Security.Tests
{
    public class CardDeviceTests
    {
        static byte[] Ascii(string s) => Encoding.ASCII.GetBytes(s);

        [Fact]
        public void FingerprintsAreCapturedConvertedAndMatchedOnAndOffCard()
        {
            using (var card = new SimulatedCard())
            {
                BiometricFacade bio = card.Reader.GetBiometricFacade();
                // The BIT templates are loaded here; FirstBit and SecondBit are used only after
                // this call.
                bio.ReadBiometricInfoTemplates();
                Assert.Equal(FingerIndexType.RIGHT_INDEX_TYPE.Index, bio.FirstBit.FingerIndex);
                var sensor = new SensorDevice();
                FTP_Template right = sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_INDEX_TYPE);
                Assert.True(bio.MatchOnCard(bio.FirstBit, right));

                bio.ReadFingerprints();
                Assert.True(bio.MatchOffCard(right) >= 13000);
                FTP_Image image = sensor.CaptureImage(FingerIndexType.LEFT_INDEX_TYPE.Index);
                // A 64 by 64 capture has 4096 pixels.
                Assert.Equal(64 * 64, image.Pixels.Length);
                FTP_Template left = bio.ConvertImage(image, FormatType.ISO_19794_CS.Format);
                Assert.True(bio.MatchOffCard(left) >= 13000);
                Assert.True(bio.Match(right, left) < 13000);
                // A BMP converted with finger index 10 must give the same template data as the
                // captured left-index image.
                FTP_Template bmp = bio.ConvertBmpImage(File.ReadAllBytes(Path.Combine(card.Dir, "finger10.bmp")), 10, 0);
                Assert.Equal(left.Fingerprint, bmp.Fingerprint);

                var parser = new FingerprintsParser();
                // Parsing the raw binary must yield the same second template and the card number
                // 012345678.
                parser.parse(bio.ReadFingerprintsBinaryData());
                Assert.Equal(bio.SecondTemplate.Fingerprint, parser.getSecondTemplate().Fingerprint);
                Assert.Equal("012345678", parser.getCardNumber());
            }
        }

        [Fact]
        public void WrongFingerCountsDownTheMatchTriesThenBlocks()
        {
            using (var card = new SimulatedCard())
            {
                BiometricFacade bio = card.Reader.GetBiometricFacade();
                bio.ReadBiometricInfoTemplates();
                var sensor = new SensorDevice();
                FTP_Template right = sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_INDEX_TYPE);
                FTP_Template left = sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.LEFT_INDEX_TYPE);
                // The counter starts at 3, so the first wrong finger leaves 2.
                Assert.Equal(2, Assert.Throws<OnCardMatchingException>(() => bio.MatchOnCard(bio.FirstBit, left)).RemainingTry);
                Assert.True(bio.MatchOnCard(bio.FirstBit, right));
                // A correct match sets the counter back to 3.
                Assert.Equal("3", card.Value("MOC.Tries"));
                Assert.True(bio.MatchOnCard(bio.SecondBit, left));
                for (int tries = 2; tries > 0; tries--)
                    Assert.Equal(tries, Assert.Throws<OnCardMatchingException>(() => bio.MatchOnCard(bio.SecondBit, right)).RemainingTry);
                Assert.Throws<MOCApplicationBlockedException>(() => bio.MatchOnCard(bio.SecondBit, right));
                // Blocking applies to the first BIT too, not only to the one that failed.
                Assert.Throws<MOCApplicationBlockedException>(() => bio.MatchOnCard(bio.FirstBit, right));
                Assert.Equal(new byte[] { 3 }, card.Reader.GetCardInfo().GetMaxFailedMatch());
                Assert.Equal(new byte[] { 1 }, card.Reader.GetCardInfo().GetMOCAppletState());
            }
        }

        [Fact]
        public void ContactlessFingerprintReadNeedsTheCardsAccessData()
        {
            // The text edit turns on the contactless reader of the simulated card.
            using (var card = new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1")))
            {
                BiometricFacade bio = card.Readers.SelectIDCardContactlessReader().GetBiometricFacade();
                byte[] dob = Ascii("800514"), exp = Ascii("301231");
                // The card number ends in 9 instead of 8, so access fails with E_BAC and no
                // template is loaded.
                var e = Assert.Throws<MiddlewareException>(() => bio.readFingerprintsContactless(Ascii("012345679"), dob, exp));
                Assert.Equal(ErrorCodes.E_BAC, e.Code);
                Assert.Null(bio.FirstTemplate);
                bio.readFingerprintsContactless(Ascii("012345678"), dob, exp);
                Assert.Equal(9, bio.FirstTemplate.FingerIndex);
                // The MRZ lines carry the same card number, birth date 800514 and expiry 301231,
                // so this read succeeds without separate arguments.
                bio.readFingerprintsContactlessWithMRZData(Ascii("IDARE0123456784784198012345678<<<\n8005147M3012310ARE<<<<<<<<<<<6"));
                Assert.Equal(10, bio.SecondTemplate.FingerIndex);
            }
        }

        [Fact]
        public void MifareBlocksAreReadAndUpdatedWithTheSectorKey()
        {
            using (var card = new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1")))
            {
                PCSCReader reader = card.Readers.SelectIDCardContactlessReader();
                MifareFacade mifare = reader.SwitchToMifareEmulation(0);
                Assert.True(reader.IsMifareEmulationActive());
                // Key slot 0 gets the key that opens block 4; 0x60 is the key-type argument passed
                // with each read and update.
                mifare.LoadKey(0, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 });
                Assert.Equal("DOOR-ACCESS 0042", Encoding.ASCII.GetString(mifare.ReadBinary(4, 0, 0x60)));
                mifare.UpdateBinary(5, 0, 0x60, Ascii("FLOORS 01-09 B12"));
                Assert.Equal("FLOORS 01-09 B12", Encoding.ASCII.GetString(mifare.ReadBinary(5, 0, 0x60)));
                // The write must also reach the card's stored state, not only a cached read.
                Assert.Equal("FLOORS 01-09 B12", card.Value("Mifare.Block5"));
            }
        }

        [Fact]
        public void MifareRefusesAWrongKeyAndUpdateKeyReplacesTheKeys()
        {
            using (var card = new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1")))
            {
                MifareFacade mifare = card.Readers.SelectIDCardContactlessReader().SwitchToMifareEmulation(0);
                byte[] keyA = { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 }, keyB = { 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
                mifare.LoadKey(1, keyB);
                // Slot 1 holds keyB, which does not open block 4 with key type 0x60, so
                // authentication fails.
                var e = Assert.Throws<MiddlewareException>(() => mifare.ReadBinary(4, 1, 0x60));
                Assert.Equal(ErrorCodes.E_MF1_AUTHENTICATE, e.Code);
                // The 16 bytes follow the MIFARE Classic sector-trailer layout: six bytes of key
                // A, four access bytes, then six bytes of key B.
                byte[] trailer = { 1, 2, 3, 4, 5, 6, 0xFF, 0x07, 0x80, 0x69, 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
                mifare.UpdateKey(1, 1, 0x61, keyB, trailer);
                mifare.LoadKey(0, keyA);
                // After the trailer write, the old key A no longer opens block 4.
                Assert.Throws<MiddlewareException>(() => mifare.ReadBinary(4, 0, 0x60));
                mifare.LoadKey(0, new byte[] { 1, 2, 3, 4, 5, 6 });
                // The new key A, 1 to 6, from the trailer opens it, and a block is 16 bytes long.
                Assert.Equal(16, mifare.ReadBinary(4, 0, 0x60).Length);
            }
        }

        [Fact]
        public void EachContainerKeepsItsFilesUnderTheirAccessConditions()
        {
            using (var card = new SimulatedCard())
            {
                var labour = new LabourContainer(card.Reader);
                // File 1 is read from offset 0 for 16 bytes with no PIN or key given.
                Assert.Equal("PERMIT 2024-0042", Encoding.ASCII.GetString(labour.ReadData(1, 0, null, 0, 0, null, 0, 16)));
                labour.UpdateData(1, 1, Ascii("2468"), 0, 0, null, 7, Ascii("2025"));
                // Writing "2025" at offset 7 turns "2024-0042" into "2025-0042", which the 9-byte
                // read from offset 7 returns.
                Assert.Equal("2025-0042", Encoding.ASCII.GetString(labour.ReadData(1, 0, null, 0, 0, null, 7, 9)));

                byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 }, data = Ascii("licence B, valid 2031");
                // The six container classes are called through dynamic, so the same sequence of
                // calls runs on each one.
                dynamic[] containers = { labour, new HealthInsuranceContainer(card.Reader), new DefenseContainer(card.Reader),
                    new SocialServicesContainer(card.Reader), new QualificationContainer(card.Reader), new DrivingLicenseContainer(card.Reader) };
                foreach (dynamic c in containers)
                {
                    c.CreateKey((byte)0x20, (byte)1, key);
                    c.CreatePin((byte)3, Ascii("1357"));
                    // Read access is tied to PIN 3 and update access to key file 0x20; the
                    // UpdateData and ReadData calls below use exactly these.
                    c.CreateDataFile((byte)0x40, new FAC { ProtectionLevel = 0x21, PinNumber = 3 },
                        new FAC { ProtectionLevel = 0x31, KeyFile = 0x20 }, 32);
                    c.UpdateData((byte)0x40, (byte)0, null, (byte)0x20, (byte)1, key, 2, data);
                    Assert.Equal(data, (byte[])c.ReadData((byte)0x40, (byte)3, Ascii("1357"), (byte)0, (byte)0, null, 2, data.Length));
                    // (true, false) locks updating only; the second test shows that (false, true)
                    // locks reading.
                    c.FreezeAccessConditions((byte)0x40, true, false);
                }
                // DrivingLicense comes last in the array, so its freeze is what this checks.
                Assert.Equal("1", card.Value("DrivingLicense.File40.UpdateLocked"));
            }
        }

        [Fact]
        public void ContainerAccessIsRefusedWithoutItsPinOrKeyAndOnceFrozen()
        {
            using (var card = new SimulatedCard())
            {
                var defense = new DefenseContainer(card.Reader);
                byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 };
                defense.CreateKey(0x20, 1, key);
                defense.CreatePin(3, Ascii("1357"));
                defense.CreateDataFile(0x40, new FAC { ProtectionLevel = 0x21, PinNumber = 3 }, new FAC { ProtectionLevel = 0x31, KeyFile = 0x20 }, 8);
                // Returns the MiddlewareException code of a read with the given PIN number and PIN
                // value.
                Func<byte, byte[], int> read = (pin, value) => Code(() => defense.ReadData(0x40, pin, value, 0, 0, null, 0, 8));
                Assert.Equal(ErrorCodes.E_CONTAINER_INVALID_PIN_NUMBER, read(0, null));
                Assert.Equal(ErrorCodes.E_WRONG_PIN_2, read(3, Ascii("0000")));
                Assert.Equal(8, defense.ReadData(0x40, 3, Ascii("1357"), 0, 0, null, 0, 8).Length);
                // An all-zero key instead of the file's key fails with E_CONTAINER_SESSION_KEYS.
                Assert.Equal(ErrorCodes.E_CONTAINER_SESSION_KEYS, Code(() => defense.UpdateData(0x40, 0, null, 0x20, 1, new byte[8], 0, key)));
                // Creating file 0x40 a second time fails with E_EF_ALREADY_EXISTS.
                Assert.Equal(ErrorCodes.E_EF_ALREADY_EXISTS, Code(() => defense.CreateDataFile(0x40, new FAC { ProtectionLevel = 0x10 }, new FAC { ProtectionLevel = 0x10 }, 8)));

                defense.FreezeAccessConditions(0x40, true, false);
                Assert.Equal(ErrorCodes.E_UPDATE_LOCKED, Code(() => defense.UpdateData(0x40, 0, null, 0x20, 1, key, 0, key)));
                // An update lock still allows reading.
                Assert.Equal(8, defense.ReadData(0x40, 3, Ascii("1357"), 0, 0, null, 0, 8).Length);
                defense.FreezeAccessConditions(0x40, false, true);
                Assert.Equal(ErrorCodes.E_READ_LOCKED, read(3, Ascii("1357")));
            }
        }

        /// <summary>
        /// Fails the test if the action throws no MiddlewareException; otherwise returns its Code.
        /// </summary>
        static int Code(Action action) => Assert.Throws<MiddlewareException>(action).Code;
    }
}
