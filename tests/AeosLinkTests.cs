using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using com.obrovan.aeos;
using omg.org.CosNaming;
using omg.org.CosNaming.NamingContext_package;
using Xunit;

namespace Security.Tests
{
    public class AeosLinkTests
    {
        /// <summary>
        /// It derives from MarshalByRefObject, so resolve hands back a proxy and addRemote runs on
        /// the published instance, not on a copy.
        /// </summary>
        public class Adder : MarshalByRefObject
        {
            public int addRemote(int a, int b) { return a + b; }
        }

        [Fact]
        public void DWebChannelBindsResolvesAndUnbindsAtTheNamingService()
        {
            using (AeosServerProcess server = new AeosServerProcess())
            {
                DWebChannel channel = new DWebChannel { HostName = "localhost", HostPort = server.Port, ClientPort = AeosServerProcess.FreePort() };
                try
                {
                    channel.Init();
                    Adder service = new Adder();
                    // The object must be published under the URI before bind, so that the naming
                    // entry points at something reachable on ClientPort.
                    RemotingServices.Marshal(service, "Test_Adder");
                    channel.bind(service, "Test_Adder");
                    // The server prints a names: line for list; the name must appear there once
                    // bind returns.
                    Assert.Contains("Test_Adder", server.Send("list", "names:"));

                    NamingContext naming = (NamingContext)RemotingServices.Connect(typeof(NamingContext), "corbaloc::localhost:" + server.Port + "/JBoss/Naming/root");
                    NameComponent[] name = { new NameComponent("Test_Adder", "") };
                    // 2 + 3 = 5 shows the call went through the resolved reference to the
                    // published Adder.
                    Assert.Equal(5, ((Adder)naming.resolve(name)).addRemote(2, 3));

                    channel.unbind("Test_Adder");
                    Assert.DoesNotContain("Test_Adder", server.Send("list", "names:"));
                    Assert.Throws<NotFound>(() => naming.resolve(name));
                }
                finally
                {
                    channel.Dispose();
                    // Dispose must leave no channel registered under the IIOP channel's name.
                    Assert.Null(ChannelServices.GetChannel(Ch.Elca.Iiop.IiopChannel.DefaultName));
                }
            }
        }

        [Fact]
        public void TraceFileRollsIntoBackupsAtItsLengthWithLinesKeptWhole()
        {
            string path = Path.Combine(TestKey.TempDir(), "Trace.txt");
            // The file caps at 100 bytes and keeps two backups; with CanSplitData off, each
            // written line is expected to land whole in one file.
            using (FileStreamWithBackup file = new FileStreamWithBackup(path, 100, 2, FileMode.Append) { CanSplitData = false })
            using (TextWriterTraceListenerWithTime listener = new TextWriterTraceListenerWithTime(file))
            {
                for (int i = 0; i < 12; i++)
                {
                    listener.WriteLine("line " + i);
                    listener.Flush();
                }
            }
            string[] files = { path, path + ".1", path + ".2" };
            Assert.False(File.Exists(path + ".3"));
            foreach (string f in files)
            {
                Assert.InRange(new FileInfo(f).Length, 1, 100);
                // Every line must start with a non-space prefix written by the listener and end
                // with " line N", so no line was cut at a file boundary.
                Assert.All(File.ReadAllLines(f), l => Assert.Matches(@"^\S.* line \d+$", l));
            }
            Assert.EndsWith("line 11", File.ReadAllLines(path).Last());
        }
    }
}
