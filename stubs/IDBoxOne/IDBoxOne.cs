// Stand-in for the IDBox One serial MRZ reader (a device). Run behind a pseudo-terminal by socat
// (see the README), it reads the requests the reader gets on its serial line from standard input
// and answers each read request (0x49 0x00 0x00) on standard output with the reader's frame:
// 0x49, 0x00, the length, then the MRZ lines of the file on its command line, each ended by CR.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace IDBoxOne
{
    static class Program
    {
        static void Main(string[] args)
        {
            string[] lines = File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0).ToArray();
            byte[] mrz = Encoding.ASCII.GetBytes(string.Concat(lines.Select(l => l.Trim() + "\r")));
            Stream input = Console.OpenStandardInput(), output = Console.OpenStandardOutput();
            var request = new byte[3];
            int n = 0, r;
            while ((r = input.Read(request, n, 3 - n)) > 0)
            {
                n += r;
                if (n < 3)
                    continue;
                n = 0;
                if (request[0] != 0x49 || request[1] != 0 || request[2] != 0)
                    continue;
                byte[] frame = new byte[] { 0x49, 0x00, (byte)mrz.Length }.Concat(mrz).ToArray();
                output.Write(frame, 0, frame.Length);
                output.Flush();
            }
        }
    }
}
