/*
 * Opens a reader context, picks the contact ID card reader or else the contactless one, reads the
 * holder's public data and prints three fields before disconnecting and closing the context.
 */
using System;
using System.Text;
using RalreLia.AE.PublicData;
using RalreLia.AE.ReadersMgt;

namespace RalreLia.AE.Example
{
    /// <summary>Example of the toolkit: finds the ID card reader and prints the holder's public data.</summary>
    public static class Program
    {
        public static int Main()
        {
            ReaderManagement readers = new ReaderManagement();
            readers.DiscoverReaders();
            PCSCReader reader = readers.SelectIDCardReader() ?? readers.SelectIDCardContactlessReader();
            if (reader == null)
            {
                Console.WriteLine("No UAE ID card found.");
                return 1;
            }
            CardHolderPublicData data = reader.GetPublicDataFacade().ReadPublicData(true, false, true, false, false);
            Console.WriteLine("Reader: " + reader.ReaderName);
            // The data fields are byte arrays, decoded here as UTF-8 text.
            Console.WriteLine("Name: " + Encoding.UTF8.GetString(data.FullName));
            Console.WriteLine("ID number: " + Encoding.UTF8.GetString(data.IdNumber));
            Console.WriteLine("Card number: " + Encoding.UTF8.GetString(data.CardNumber));
            // Readers are disconnected before the context they were found through is closed.
            readers.DisconnectAllReaders();
            readers.CloseContext();
            return 0;
        }
    }
}
