/*
 * xUnit tests that each start their own card printer run, wait for it to bind CardPrinter_Test at
 * the server, then drive it with server commands and check the replies and the job files it
 * writes. Leaving each using block stops the program and its server.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Security.Tests
{
    public class CardPrinterTests
    {
        [Fact]
        public void StartsFromItsSettingsAndBindsItsDriverAtTheServer()
        {
            using (CardPrinterRun run = new CardPrinterRun())
            {
                run.Server.WaitFor("bound CardPrinter_Test");
                Assert.Equal("names: CardPrinter_Test", run.Server.Send("list", "names:"));
            }
        }

        [Fact]
        public void PrintCardFillsTheLayoutsVariablesAndRejectsAnUnknownLayout()
        {
            using (CardPrinterRun run = new CardPrinterRun())
            {
                run.Server.WaitFor("bound CardPrinter_Test");
                // The quotes keep LastName=De Vries one argument with its space; Unused is sent so
                // the job can be checked to leave out a name the layout does not fill.
                Assert.Equal("result: (none)", run.Server.Send("printCard CardPrinter_Test Example FirstName=Ann \"LastName=De Vries\" Unused=x", "result"));
                string[] job = run.Job("Print");
                Assert.Contains("variable FirstName = Ann", job);
                Assert.Contains("variable LastName = De Vries", job);
                Assert.DoesNotContain(job, l => l.Contains("Unused"));

                // An unknown layout reaches the server as an error reply naming
                // ConnectionException.
                Assert.StartsWith("error: com.obrovan.aeos.ConnectionException", run.Server.Send("printCard CardPrinter_Test NoSuchLayout FirstName=Ann", "error"));
            }
        }

        [Fact]
        public void PrintPhotoCardPrintsTheImagesAndEncodesWithTheLayoutsMdd()
        {
            // DESFireEv1 goes into the CardEncodeType setting and must reappear as the job's
            // encoding type.
            using (CardPrinterRun run = new CardPrinterRun("DESFireEv1"))
            {
                string photo = Path.Combine(run.Folder, "photo.png");
                // A blank bitmap is enough, since only the image's name and its size, 30x40, are
                // checked.
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(30, 40))
                    bitmap.Save(photo);
                run.Server.WaitFor("bound CardPrinter_Test");
                // With both flags true the job is expected under the kind PrintAndEncode; the @
                // argument gives Photo by file path.
                Assert.Equal("result: (none)", run.Server.Send("printPhotoCard CardPrinter_Test Example true true BadgeNr=77 EncodeBadgeNr=0077 @Photo=" + photo, "result"));
                string[] job = run.Job("PrintAndEncode");
                Assert.Contains("image Photo = Photo.png (30x40)", job);
                Assert.Contains("encoding type: DESFireEv1", job);
                Assert.Contains("encoding variable EncodeBadgeNr = 0077", job);
                // Single holds because this run sent only one job.
                string folder = Directory.GetDirectories(Path.Combine(run.Folder, "printed")).Single();
                Assert.Contains("EncodeBadgeNr", File.ReadAllText(Path.Combine(folder, "encoding.mdd")));
            }
        }

        [Fact]
        public void AddRemoteAddsOnThePrinterService()
        {
            using (CardPrinterRun run = new CardPrinterRun())
            {
                run.Server.WaitFor("bound CardPrinter_Test");
                Assert.Equal("result: 42", run.Server.Send("addRemote CardPrinter_Test 2 40", "result"));
            }
        }
    }
}
