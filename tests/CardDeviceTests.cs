using System;
using System.IO;
using System.Text;
using RalreLia.AE.Biometrics;
using RalreLia.AE.Biometrics.Exceptions;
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
                bio.ReadBiometricInfoTemplates();
                Assert.Equal(FingerIndexType.RIGHT_INDEX_TYPE.Index, bio.FirstBit.FingerIndex);
                var sensor = new SensorDevice();
                FTP_Template right = sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_INDEX_TYPE);
                Assert.True(bio.MatchOnCard(bio.FirstBit, right));

                bio.ReadFingerprints();
                Assert.True(bio.MatchOffCard(right) >= 13000);
                FTP_Image image = sensor.CaptureImage(FingerIndexType.LEFT_INDEX_TYPE.Index);
                Assert.Equal(64 * 64, image.Pixels.Length);
                FTP_Template left = bio.ConvertImage(image, FormatType.ISO_19794_CS.Format);
                Assert.True(bio.MatchOffCard(left) >= 13000);
                Assert.True(bio.Match(right, left) < 13000);
                FTP_Template bmp = bio.ConvertBmpImage(File.ReadAllBytes(Path.Combine(card.Dir, "finger10.bmp")), 10, 0);
                Assert.Equal(left.Fingerprint, bmp.Fingerprint);

                var parser = new FingerprintsParser();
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
                Assert.Equal(2, Assert.Throws<OnCardMatchingException>(() => bio.MatchOnCard(bio.FirstBit, left)).RemainingTry);
                Assert.True(bio.MatchOnCard(bio.FirstBit, right));
                Assert.Equal("3", card.Value("MOC.Tries"));
                Assert.True(bio.MatchOnCard(bio.SecondBit, left));
                for (int tries = 2; tries > 0; tries--)
                    Assert.Equal(tries, Assert.Throws<OnCardMatchingException>(() => bio.MatchOnCard(bio.SecondBit, right)).RemainingTry);
                Assert.Throws<MOCApplicationBlockedException>(() => bio.MatchOnCard(bio.SecondBit, right));
                Assert.Throws<MOCApplicationBlockedException>(() => bio.MatchOnCard(bio.FirstBit, right));
                Assert.Equal(new byte[] { 1 }, card.Reader.GetCardInfo().GetMOCAppletState());
            }
        }

        [Fact]
        public void ContactlessFingerprintReadNeedsTheCardsAccessData()
        {
            using (var card = new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1")))
            {
                BiometricFacade bio = card.Readers.SelectIDCardContactlessReader().GetBiometricFacade();
                byte[] dob = Ascii("800514"), exp = Ascii("301231");
                var e = Assert.Throws<MiddlewareException>(() => bio.readFingerprintsContactless(Ascii("012345679"), dob, exp));
                Assert.Equal(ErrorCodes.E_BAC, e.Code);
                Assert.Null(bio.FirstTemplate);
                bio.readFingerprintsContactless(Ascii("012345678"), dob, exp);
                Assert.Equal(9, bio.FirstTemplate.FingerIndex);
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
                mifare.LoadKey(0, new byte[] { 0xA0, 0xA1, 0xA2, 0xA3, 0xA4, 0xA5 });
                Assert.Equal("DOOR-ACCESS 0042", Encoding.ASCII.GetString(mifare.ReadBinary(4, 0, 0x60)));
                mifare.UpdateBinary(5, 0, 0x60, Ascii("FLOORS 01-09 B12"));
                Assert.Equal("FLOORS 01-09 B12", Encoding.ASCII.GetString(mifare.ReadBinary(5, 0, 0x60)));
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
                var e = Assert.Throws<MiddlewareException>(() => mifare.ReadBinary(4, 1, 0x60));
                Assert.Equal(ErrorCodes.E_MF1_AUTHENTICATE, e.Code);
                byte[] trailer = { 1, 2, 3, 4, 5, 6, 0xFF, 0x07, 0x80, 0x69, 0xB0, 0xB1, 0xB2, 0xB3, 0xB4, 0xB5 };
                mifare.UpdateKey(1, 1, 0x61, keyB, trailer);
                mifare.LoadKey(0, keyA);
                Assert.Throws<MiddlewareException>(() => mifare.ReadBinary(4, 0, 0x60));
                mifare.LoadKey(0, new byte[] { 1, 2, 3, 4, 5, 6 });
                Assert.Equal(16, mifare.ReadBinary(4, 0, 0x60).Length);
            }
        }
    }
}
