/*
 * Tests DalvitraScanner against pages drawn in code and against a simulated card in a PC/SC
 * reader. PageInScanner renders a page into page.png in a temp folder and sets
 * FRENGINE_SCAN_FOLDER to it for the whole process, where a scanner created afterwards finds it.
 * PassportInScanner uses it to draw a passport page with two MRZ lines. CardInReader starts pcscd
 * and vicc so that a card answers in the reader, and stops both on Dispose.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using DalvitraScannerInterface;
using PCSC;
using Xunit;

namespace Security.Tests
{
    /// <summary>DalvitraScanner as the capture dialog drives it: DeviceReady, scan, the getters.</summary>
    public class DalvitraScannerTests
    {
        /// <summary>Puts one page, drawn by draw, in a fresh scanner folder (FRENGINE_SCAN_FOLDER).</summary>
        internal static void PageInScanner(int width, int height, Action<Graphics> draw)
        {
            string folder = TestKey.TempDir();
            using (var page = new Bitmap(width, height))
            using (var g = Graphics.FromImage(page))
            {
                // A new Bitmap starts fully transparent, so the page gets a white ground before
                // anything is drawn.
                g.Clear(Color.White);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                draw(g);
                page.Save(Path.Combine(folder, "page.png"), ImageFormat.Png);
            }
            // The variable is set only after the file is saved, and it stays set for later tests
            // until one of them changes it.
            Environment.SetEnvironmentVariable("FRENGINE_SCAN_FOLDER", folder);
        }

        internal static void Text(Graphics g, string text, string font, int size, float x, float y)
        {
            using (var f = new Font(font, size, GraphicsUnit.Pixel))
                g.DrawString(text, f, Brushes.Black, x, y);
        }

        /// <summary>A passport data page at about 300 dpi, the MRZ in OCR-B at the foot of the page.</summary>
        internal static void PassportInScanner()
        {
            PageInScanner(1500, 1060, g =>
            {
                Text(g, "PASSPORT", "DejaVu Sans", 28, 40, 60);
                g.FillRectangle(Brushes.SlateGray, 80, 300, 300, 360);
                string[] mrz = { "P<INDSHARMA<<RAVI<KUMAR<<<<<<<<<<<<<<<<<<<<<", "Z123456782IND8503156M3001010<<<<<<<<<<<<<<04" };
                // Each character is drawn alone at a fixed pitch of 48 × 0.68 ≈ 32.6 pixels from x
                // = 20, so the 44th lands near x = 1424, inside the 1500-pixel page. The second
                // line lies 77 pixels lower, at y = 937, and each string must hold at least 44
                // characters.
                for (int line = 0; line < 2; line++)
                    for (int i = 0; i < 44; i++)
                        Text(g, mrz[line][i].ToString(), "OCR B", 48, 20 + i * 48 * 0.68f, 860 + line * 77);
            });
        }

        [Fact]
        public void ScanReadsPassportMrz()
        {
            PassportInScanner();
            DalvitraDataReader r = new DalvitraScanner();
            Assert.True(r.DeviceReady());
            // After scan returns 101 the getters give what it read, with dates as dd/MM/yyyy and
            // names split into last and first.
            Assert.Equal(101, r.scan());
            Assert.Equal(1, r.getIDType());
            Assert.Equal("Passport", r.getOptionalData4());
            Assert.Equal("SHARMA", r.getLastName());
            Assert.Equal("RAVI KUMAR", r.getFirstName());
            Assert.Equal("Z12345678", r.getDocumentNumber());
            Assert.Equal("IND", r.getNationality());
            Assert.Equal("15/03/1985", r.getDateOfBirth());
            Assert.Equal("01/01/2030", r.getExpiryDate());
            Assert.Equal("M", r.getGender());
            Assert.NotNull(Image.FromStream(new MemoryStream(r.getFaceImage())));
            Assert.NotNull(Image.FromStream(new MemoryStream(r.getFullImage())));

            // getValues and read give back what scan stored.
            var scanner = (DalvitraScanner)r;
            // getValues is positional: index 0 holds the first name, 2 the last name and 15 the
            // document number, per these checks.
            var values = scanner.getValues();
            Assert.Equal("RAVI KUMAR", values[0]);
            Assert.Equal("SHARMA", values[2]);
            Assert.Equal("Z12345678", values[15]);
            Assert.Equal("RAVI KUMAR", r.getFirstName());
            Assert.Equal(101, r.read());
            // Setting documentType to NID and reading again turns getIDType from 1 into 3, so the
            // ID type follows documentType.
            scanner.documentType = "NID";
            r.read();
            Assert.Equal(3, r.getIDType());
        }

        [Fact]
        public void ScanReadsUaeIdCardLayout()
        {
            // The UAE ID card layout that IDProcessing knows, at 300 dpi.
            PageInScanner(1011, 638, g =>
            {
                // Each text is placed at the position of its field in that layout.
                Text(g, "United Arab Emirates", "DejaVu Sans", 30, 10, 40);
                Text(g, "784-1985-1234567-1", "DejaVu Sans", 30, 335, 255);
                Text(g, "Name: Ravi Kumar Sharma", "DejaVu Sans", 30, 35, 465);
                Text(g, "Nationality: India", "DejaVu Sans", 30, 15, 570);
                g.FillRectangle(Brushes.SlateGray, 760, 320, 220, 280);
            });
            DalvitraDataReader r = new DalvitraScanner();
            Assert.True(r.DeviceReady());
            Assert.Equal(101, r.scan());
            Assert.Equal(3, r.getIDType());
            Assert.Equal("National ID Card", r.getOptionalData4());
            Assert.Equal("Ravi Kumar Sharma", r.getFirstName());
            // The dashes are dropped: 784-1985-1234567-1 comes back as 784198512345671.
            Assert.Equal("784198512345671", r.getDocumentNumber());
            // Nationality: India comes back as IND, while the heading yields country code ARE and
            // its full name.
            Assert.Equal("IND", r.getNationality());
            Assert.Equal("ARE", r.getCountryCharCode3());
            Assert.Equal("United Arab Emirates", r.getCountryFullName());
            Assert.NotNull(r.getFaceImage());
        }

        [Fact]
        public void BlankPageFailsAndNoScannerIsNotReady()
        {
            PageInScanner(1500, 1060, g => { });
            DalvitraDataReader r = new DalvitraScanner();
            Assert.True(r.DeviceReady());
            Assert.Equal(103, r.scan());
            Assert.Equal(5, r.getIDType());
            Assert.Null(r.getFirstName());

            // With the variable cleared a new scanner has no folder, reports not ready, and scan
            // returns 104.
            Environment.SetEnvironmentVariable("FRENGINE_SCAN_FOLDER", null);
            r = new DalvitraScanner();
            Assert.False(r.DeviceReady());
            Assert.Equal(104, r.scan());
        }

        [Fact]
        public void ScanReadsUaeIdCardChip()
        {
            // The simulated UAE ID card (card file) for the toolkit, and a card in the PC/SC reader
            // for scan's probe.
            using (var card = new SimulatedCard(discover: false))
            using (new CardInReader())
            {
                DalvitraDataReader r = new DalvitraScanner();
                Assert.Equal(101, r.scan());
                Assert.Equal(3, r.getIDType());
                Assert.Equal("National ID Card", r.getOptionalData4());
                // Values are checked against card.Value, so the test follows the simulated card's
                // data.
                Assert.Equal(card.Value("FullName"), r.getFirstName());
                Assert.Equal("14/05/1980", r.getDateOfBirth());
                Assert.Equal("31/12/2030", r.getExpiryDate());
                Assert.Equal("M", r.getGender());
                Assert.Equal("ARE", r.getNationality());
                Assert.Equal(card.Value("IdNumber"), r.getDocumentNumber());
                Assert.Equal(card.Value("CardNumber"), r.getOptionalData8());
                Assert.Equal(card.Value("CompanyNameEnglish"), r.getOptionalData2());
                Assert.NotNull(Image.FromStream(new MemoryStream(r.getFaceImage())));
            }
        }
    }

    /// <summary>A card in the PC/SC reader for scan's probe: pcscd with vpcd, and vicc in vpcd's first
    /// reader, the second one left empty. Debian's vicc finds its modules one folder down, and
    /// pycryptodome as Cryptodome.</summary>
    internal sealed class CardInReader : IDisposable
    {
        private readonly Process m_pcscd, m_vicc;

        public CardInReader()
        {
            // A temp folder with a symlink named Crypto to the Cryptodome package, put on vicc's
            // PYTHONPATH so imports of Crypto resolve.
            string shim = TestKey.TempDir();
            Process.Start("ln", "-s /usr/lib/python3/dist-packages/Cryptodome " + Path.Combine(shim, "Crypto")).WaitForExit();
            // -f keeps pcscd in the foreground, so this Process is the daemon itself and Dispose
            // can stop it.
            m_pcscd = Start("pcscd", "-f");
            try
            {
                Thread.Sleep(1000);
                m_vicc = Start("vicc", "-t iso7816 -P 35963", "/usr/lib/python3/site-packages/virtualsmartcard:" + shim);
                // Polls up to 100 times at 100 ms, about ten seconds; if no card ever connects,
                // the constructor still returns without error.
                for (int i = 0; i < 100 && !CardPresent("Virtual PCD 00 00"); i++) Thread.Sleep(100);
            }
            catch
            {
                // If vicc fails to start, pcscd is stopped before the exception goes on; m_vicc is
                // then null, and Dispose skips it.
                Dispose();
                throw;
            }
        }

        static Process Start(string program, string arguments, string pythonPath = null)
        {
            var info = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (pythonPath != null) info.EnvironmentVariables["PYTHONPATH"] = pythonPath;
            var p = Process.Start(info);
            // Both streams are redirected and drained by empty handlers, so a chatty daemon never
            // blocks on a full pipe.
            p.OutputDataReceived += (s, e) => { };
            p.ErrorDataReceived += (s, e) => { };
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            return p;
        }

        static bool CardPresent(string reader)
        {
            try
            {
                using (var context = new SCardContext())
                using (var r = new SCardReader(context))
                {
                    context.Establish(SCardScope.System);
                    // A shared connect succeeds only with a card in the reader; a PCSCException,
                    // such as from Establish without pcscd, counts as no card.
                    return r.Connect(reader, SCardShareMode.Shared, SCardProtocol.Any) == SCardError.Success;
                }
            }
            catch (PCSCException) { return false; }
        }

        public void Dispose()
        {
            // vicc is stopped before pcscd; each gets SIGTERM, then Kill after five seconds, then
            // an unbounded wait.
            foreach (var p in new[] { m_vicc, m_pcscd })
                if (p != null && !p.HasExited)
                {
                    Process.Start("kill", p.Id.ToString()).WaitForExit();
                    if (!p.WaitForExit(5000)) p.Kill();
                    p.WaitForExit();
                }
        }
    }
}
