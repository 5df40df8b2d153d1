/*
 * What the card printer service publishes and binds with the AEOS server: a driver for a card
 * printer, created from the PrinterDriver setting. As a MarshalByRefObject it is passed by
 * reference, and the server calls it through the channel.
 */
using System;
using System.Collections;

namespace com.obrovan.aeos.cardprinter
{
    public abstract class PrinterDriver : System.MarshalByRefObject, Ch.Elca.Iiop.Idl.IIdlEntity
    {
        /// <summary>Prints a card from the layout, its fields filled from map, with the images
        /// (ByteArrayContainerImpl values) on it.</summary>
        public abstract void printPhotoCard(Hashtable map, String layout, Boolean front, Boolean back, Hashtable images);

        public abstract void printCard(Hashtable map, String layout);

        public abstract int addRemote(int value1, int value2);

        public abstract void Dispose();

        /// <summary>No lease: the published driver stays reachable while the service runs.</summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }
    }
}
