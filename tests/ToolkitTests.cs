/*
 * Exercises the reader, PKI, public-data and family-book facades against a SimulatedCard built
 * from the example card file, sometimes edited first to change one value. Reader discovery depends
 * on the card-file environment variable, so clearing it yields no readers. Several tests read the
 * card file back with Value to confirm that PIN changes reach it. Others edit it before discovery
 * to force a bad signature or a contactless reader.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using RalreLia.AE.Exceptions;
using RalreLia.AE.FamilyBookData;
using RalreLia.AE.PKI;
using RalreLia.AE.PublicData;
using RalreLia.AE.ReadersMgt;
using Xunit;

namespace Security.Tests
{
    public class ToolkitTests
    {
        [Fact]
        public void ReadersAreDiscoveredAndTheCardIsIdentified()
        {
            using (var card = new SimulatedCard())
            {
                PCSCReader reader = card.Reader;
                Assert.NotNull(reader);
                // The only reader found is the contact one, and selecting it by name returns the
                // same instance.
                Assert.Equal("Simulated Contact Reader 0", reader.ReaderName);
                Assert.Same(reader, card.Readers.SelectReaderByName("Simulated Contact Reader 0"));
                Assert.Null(card.Readers.SelectIDCardContactlessReader());
                CardInfo info = reader.GetCardInfo();
                // Serial numbers come back as bytes and are compared as uppercase hex without
                // separators.
                Assert.Equal("0102030405060708", BitConverter.ToString(info.GetCardSerialNumber()).Replace("-", ""));
                Assert.Equal("A1A2A3A4A5A6A7A8", BitConverter.ToString(info.GetChipSerialNumber()).Replace("-", ""));
                Assert.Equal(2, info.GetCardVersion());
            }
        }

        [Fact]
        public void NoCardFileMeansNoReaders()
        {
            // With the variable cleared, discovery finds nothing, and the ID-card lookup returns
            // null rather than throwing.
            Environment.SetEnvironmentVariable("UAE_IDCARD_FILE", null);
            var readers = new ReaderManagement();
            readers.DiscoverReaders();
            Assert.Empty(readers.Readers);
            Assert.Null(readers.SelectIDCardReader());
        }

        [Fact]
        public void SignaturesVerifyAgainstTheCardCertificates()
        {
            using (var card = new SimulatedCard())
            {
                PKIFacade pki = card.Reader.GetPKIFacade();
                byte[] data = Encoding.ASCII.GetBytes("data to sign");
                // The certificates are exported before the getters below are used.
                pki.ExportCertificates();
                Assert.True(pki.Verify(data, pki.GetSignCertificate(), pki.SignData("1234", data)));
                Assert.True(pki.Verify(data, pki.GetAuthCertificate(), pki.Authenticate("1234", data)));
                // The PIN-cached call passes no PIN and runs after Authenticate on the same facade
                // has received one.
                Assert.True(pki.Verify(data, pki.GetAuthCertificate(), pki.Authenticate_PinCached(data)));
                // false gives an attached PKCS#7 that is checked alone; true gives a detached one
                // that is checked with the data.
                Assert.True(pki.verifyPKCS7(pki.SignPKCS7("1234", data, false)));
                Assert.True(pki.verifyPKCS7(data, pki.SignPKCS7("1234", data, true)));
                Assert.True(pki.VerifyXmlDSig(pki.SignXmlDSig("1234", Encoding.ASCII.GetBytes("<order id=\"7\"/>"))));
            }
        }

        [Fact]
        public void WrongPinCountsDownThenBlocksAndChangeResetWork()
        {
            using (var card = new SimulatedCard())
            {
                PKIFacade pki = card.Reader.GetPKIFacade();
                // Tries count down across operations: a wrong PIN on SignData leaves
                // E_WRONG_PIN_2, and a second wrong one on VerifyPin leaves E_WRONG_PIN_1.
                var first = Assert.Throws<MiddlewareException>(() => pki.SignData("9999", new byte[] { 1 }));
                Assert.Equal(ErrorCodes.E_WRONG_PIN_2, first.Code);
                Assert.Equal(ErrorCodes.E_WRONG_PIN_1, Assert.Throws<MiddlewareException>(() => pki.VerifyPin("9999")).Code);
                // A correct PIN restores the count, since three further wrong tries are needed
                // below before the PIN blocks.
                Assert.True(pki.VerifyPin("1234"));
                Assert.True(pki.ChangePin("1234", "4321"));
                // The change is written to the card file.
                Assert.Equal("4321", card.Value("PKI.PIN"));
                // Two wrong tries fail, with their codes left unchecked; the third blocks the PIN.
                for (int i = 0; i < 2; i++) Assert.Throws<MiddlewareException>(() => pki.VerifyPin("0000"));
                Assert.Equal(ErrorCodes.E_PKI_PIN_BLOCKED, Assert.Throws<MiddlewareException>(() => pki.VerifyPin("0000")).Code);
                // While the PIN is blocked, even the correct PIN is refused.
                Assert.Equal(ErrorCodes.E_PKI_PIN_BLOCKED, Assert.Throws<MiddlewareException>(() => pki.VerifyPin("4321")).Code);
                // ResetPin takes no old PIN, sets the new one and lifts the block. The count is
                // full again, because the next wrong PIN yields E_WRONG_PIN_2.
                Assert.True(pki.ResetPin("5678"));
                Assert.True(pki.VerifyPin("5678"));
                Assert.Equal(ErrorCodes.E_WRONG_PIN_2, Assert.Throws<MiddlewareException>(() =>
                    pki.LoadRfuCertificate(1, "0000", new byte[256], new byte[2048], "rfu.p12", "")).Code);
            }
        }

        [Fact]
        public void PublicDataIsReadAndItsSignaturesChecked()
        {
            using (var card = new SimulatedCard())
            {
                PublicDataFacade facade = card.Reader.GetPublicDataFacade();
                // With every flag set, the holder's fields, the home address and the photo all
                // come back filled.
                CardHolderPublicDataEx data = facade.ReadPublicDataEx(true, true, true, true, true, true, true, true);
                Assert.Equal("784198012345678", Encoding.UTF8.GetString(data.IdNumber));
                Assert.Equal("AHMED ALI", Encoding.UTF8.GetString(data.FullName));
                Assert.Equal("TOWER ONE", Encoding.UTF8.GetString(data.HomeAddress.BuildingNameEnglish));
                Assert.Equal(0xFF, data.Photography[0]);
                Assert.True(facade.IsCardGenuine());
                CardHolderPublicData basic = card.Reader.GetPublicDataFacade().ReadPublicData(true, false, true, false, true);
                Assert.Equal("ARE", Encoding.UTF8.GetString(basic.Nationality));
            }
            // Changing one letter of the full name in the card file leaves its signature
            // unmatched. Reading then fails with the SF3 verify code, and IsCardGenuine throws.
            using (var card = new SimulatedCard(t => t.Replace("FullName = AHMED ALI", "FullName = AHMED ALY")))
            {
                PublicDataFacade facade = card.Reader.GetPublicDataFacade();
                var e = Assert.Throws<MiddlewareException>(() => facade.ReadPublicDataEx(true, false, true, false, true, false, false, false));
                Assert.Equal(ErrorCodes.E_PUBLIC_DATA_VERIFY_SF3, e.Code);
                Assert.Throws<CardNotGenuineException>(() => facade.IsCardGenuine());
            }
        }

        [Fact]
        public void UpdatesAreWrittenToTheCardAndReadBack()
        {
            using (var card = new SimulatedCard())
            {
                PublicDataFacade facade = card.Reader.GetPublicDataFacade();
                // Updates take newline-separated key=value text.
                facade.UpdateAddress(PublicDataFacade.HOME_ADDRESS_FILE_ID, Encoding.UTF8.GetBytes("FlatNo=808\nEmail=new@example.ae"));
                facade.UpdateModifiableData(Encoding.UTF8.GetBytes("SponsorName=OTHER LLC"));
                CardHolderPublicDataEx data = facade.ReadPublicDataEx(true, false, false, true, false, false, false, true);
                Assert.Equal("808", Encoding.UTF8.GetString(data.HomeAddress.FlatNo));
                Assert.Equal("OTHER LLC", Encoding.UTF8.GetString(data.SponsorName));
                // A key outside the modifiable data, here the PIN entry, is refused.
                Assert.Throws<MiddlewareException>(() => facade.UpdateModifiableData(Encoding.UTF8.GetBytes("PKI.PIN=0000")));

                FamilyBookDataFacade family = card.Reader.GetFamilyBookDataFacade();
                Assert.Equal("SARA", Encoding.UTF8.GetString(family.ReadFamilyBookData(true).Child1.FirstNameEnglish));
                // Updating the second child's file leaves the family head unchanged.
                family.UpdateFamilyBook(FamilyBookDataFacade.CHILD_2_FILE_ID, Encoding.UTF8.GetBytes("FirstNameEnglish=OMAR"));
                FamilyBookData book = family.ReadFamilyBookData(true);
                Assert.Equal("OMAR", Encoding.UTF8.GetString(book.Child2.FirstNameEnglish));
                Assert.Equal("AHMED", Encoding.UTF8.GetString(book.FamilyHead.FirstNameEnglish));
            }
        }

        [Fact]
        public void ContactlessReadNeedsTheCardsOwnAccessData()
        {
            // Turning the contactless flag on in the card file makes a contactless reader
            // available.
            using (var card = new SimulatedCard(t => t.Replace("contactless = 0", "contactless = 1")))
            {
                PCSCReader reader = card.Readers.SelectIDCardContactlessReader();
                PublicDataFacade facade = reader.GetPublicDataFacade();
                // Contactless access takes the card number, date of birth and expiry date as
                // ASCII.
                byte[] cn = Encoding.ASCII.GetBytes("012345678"), dob = Encoding.ASCII.GetBytes("800514"), exp = Encoding.ASCII.GetBytes("301231");
                Assert.Equal("AHMED ALI", Encoding.UTF8.GetString(facade.ReadPublicDataContactless(cn, dob, exp, true, false, true, false, false, false, false, false).FullName));
                // One wrong digit in the card number makes access fail with E_BAC.
                var e = Assert.Throws<MiddlewareException>(() => facade.ReadPublicDataContactless(Encoding.ASCII.GetBytes("012345679"), dob, exp, true, false, true, false, false, false, false, false));
                Assert.Equal(ErrorCodes.E_BAC, e.Code);
                // Access data can instead be given as two-line MRZ text.
                byte[] mrz = Encoding.ASCII.GetBytes("IDARE0123456784784198012345678<<<\n8005147M3012310ARE<<<<<<<<<<<6");
                Assert.Equal("784198012345678", Encoding.UTF8.GetString(facade.ReadPublicDataContactlessWithMRZData(mrz, true, false, true, false, false, false, false, false).IdNumber));
            }
        }
    }
}
