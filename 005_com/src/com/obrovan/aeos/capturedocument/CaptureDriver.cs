/*
 * Abstract base for capture devices exposed as CORBA objects; subclasses supply captureDocument,
 * addRemote and Dispose. As a MarshalByRefObject, an instance is passed by reference over the
 * channel, and its Hashtable result maps to a Java HashMap.
 */
using System;

namespace com.obrovan.aeos.capturedocument {
	/// <summary>
	/// Interface to be implemented by drivers for document capture devices
	/// </summary>
	public abstract class CaptureDriver: System.MarshalByRefObject, com.obrovan.aeos.capturedocument.RemoteCaptureDocument, Ch.Elca.Iiop.Idl.IIdlEntity {
    
    ///<summary>
    ///Captures a document
    ///</summary>
    ///
    public abstract System.Collections.Hashtable captureDocument();

    public abstract int addRemote(int int_1, int int_2);

   public abstract void Dispose();


    /// <summary>
    /// overrides function of MarshalByRefObject to prevent the leasetime for remote objects;
    /// -> remote objects don't expire
    /// </summary>
    public override Object InitializeLifetimeService()
    {
      // Returning null gives an infinite lease, so the remoting lifetime manager never expires
      // these objects while the process runs.
      return null;
    }
  }
}
