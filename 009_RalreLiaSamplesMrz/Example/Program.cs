// Example of the MRZ library: lists the serial ports, then reads the MRZ from the IDBox One reader
// on the port given on the command line.
using System;

namespace RalreLia.Samples.Mrz.Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("Serial ports: " + string.Join(" ", IDBoxOneScanner.GetAvailableSerialPorts()));
            var scanner = new IDBoxOneScanner();
            if (!scanner.ReadMRZ(args[0], 3000))
            {
                Console.WriteLine("No MRZ read from " + args[0]);
                return 1;
            }
            Console.WriteLine(scanner.GetMrz());
            return 0;
        }
    }
}
