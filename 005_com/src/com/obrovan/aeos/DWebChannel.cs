/*
 * Owns the single IIOP channel through which this client talks to the Java server, and adds or
 * removes objects in the server's CORBA naming service. HostName and HostPort must be set before
 * Init, because Init probes that endpoint to choose a local address. They are also needed by bind
 * and unbind, which reject an empty host name. Init registers the channel with .NET Remoting and
 * installs mappers that turn Hashtable and ArrayList into Java HashMap and ArrayList. GetChannel
 * and Init share the static m_Channel, so GetChannel returns whichever instance last called Init.
 */
using System;
using java.lang;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Corba;

namespace com.obrovan.aeos
{
	public class DWebChannel
	{
    private string m_strHostName = null;
    private int m_iHostPort = 0;
    private int m_iClientPort = 0;
    private string m_clientIpAddr = null;

		private Ch.Elca.Iiop.IiopChannel m_channel;
    /// <summary>
    /// Shared instance: GetChannel creates it lazily, Init overwrites it with the calling instance
    /// and Dispose clears it.
    /// </summary>
    private static DWebChannel m_Channel = null;

    ~DWebChannel()
    {
    }

    public static DWebChannel GetChannel()
    {
      if (m_Channel == null)
      {
        m_Channel = new DWebChannel();
      }

      return m_Channel;
    }

		public void Init()
		{
			try
			{
				m_Channel = this;

        // When this is null, the channel is built from the port alone and the IIOP library picks
        // the address.
        m_clientIpAddr = resolveClientIP();

        if(m_clientIpAddr!=null)
        {
          System.Collections.Hashtable properties = new System.Collections.Hashtable();
          // With a resolved address, the channel listens on ClientPort and uses that IPv4 address
          // as its machineName.
          properties["port"] = m_iClientPort;
          properties["machineName"] = m_clientIpAddr;

          m_channel = new Ch.Elca.Iiop.IiopChannel(properties);
        }
        else
        {
          m_channel = new Ch.Elca.Iiop.IiopChannel(m_iClientPort);
        }

				bool secure = false;
				System.Runtime.Remoting.Channels.ChannelServices.RegisterChannel(m_channel, secure);

				// Both mappings load their types by name with errors enabled. A missing
				// javacollections assembly or mapper type therefore makes Init throw after the
				// channel is already registered.
				AddMapping("System.Collections.Hashtable", "java.util.HashMap,javacollections", "Ch.Elca.Iiop.JavaCollectionMappers.HashMapMapper");
				AddMapping("System.Collections.ArrayList", "java.util.ArrayList,javacollections", "Ch.Elca.Iiop.JavaCollectionMappers.ArrayListMapper");
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		public void Dispose()
		{
			// Clears both the instance field and the shared singleton, so the next GetChannel call
			// builds a new instance; nothing is cleared when no channel was created.
			if (m_channel != null)
			{
				System.Runtime.Remoting.Channels.ChannelServices.UnregisterChannel(m_channel);
				m_channel = null;
				m_Channel = null;
			}
		}

    public int ClientPort
    {
      get { return m_iClientPort; }
      set { m_iClientPort = value; }
    }

    public int HostPort
    {
      get { return m_iHostPort; }
      set { m_iHostPort = value; }
    }

    public string HostName
    {
      get { return m_strHostName; }
      set { m_strHostName = value; }
    }

    public void bind(System.MarshalByRefObject oObject, string strObject)
		{
      if(m_strHostName == null || "".Equals(m_strHostName))
      {
        throw new ConnectionException("Namingservice not yet defined...");
      }

      // Example: HostName "host1" with HostPort 1050 gives corbaloc::host1:1050/JBoss/Naming/root.
      string strCorbaloc = "corbaloc::" + m_strHostName + ":" +  m_iHostPort + "/JBoss/Naming/root";

      try
      {
        omg.org.CosNaming.NamingContext ncRef = (omg.org.CosNaming.NamingContext)System.Runtime.Remoting.RemotingServices.Connect(typeof(omg.org.CosNaming.NamingContext), strCorbaloc);

        omg.org.CosNaming.NameComponent[] name0 = { new omg.org.CosNaming.NameComponent(strObject, "") };
        // An existing binding under this name is left in place; rebind runs only when resolve
        // reports NotFound.
        try
        {
          ncRef.resolve(name0);
        }
        catch(omg.org.CosNaming.NamingContext_package.NotFound notFoundEx)
        {
          notFoundEx.ToString();
          //ok, not yet bound
          try
          {
            Trace.WriteLine("rebind("+strObject+")");

            ncRef.rebind(name0, oObject);
          }
          catch(Exception e)
          {
            throw new ConnectionException("Could not (re-)bind to Namingservice <"+strCorbaloc+"> ; ErrorMess = "+e.Message);
          }
        }
      }
      catch(Exception e)
      {
        // Every failure is wrapped here, including the ConnectionException thrown after a failed
        // rebind, so the message can contain the naming URL twice.
        throw new ConnectionException("Could not (re-)bind to Namingservice <"+strCorbaloc+"> ; ErrorMess = "+e.Message);
     }

		}

    public void unbind(string strObject)
    {
      bool bUnbind = false;

      if(m_strHostName == null || "".Equals(m_strHostName))
      {
        throw new ConnectionException("Namingservice not yet defined...");
      }

      string strCorbaloc = "corbaloc::" + m_strHostName + ":" +  m_iHostPort + "/JBoss/Naming/root";

      try
      {
        omg.org.CosNaming.NamingContext ncRef = (omg.org.CosNaming.NamingContext)System.Runtime.Remoting.RemotingServices.Connect(typeof(omg.org.CosNaming.NamingContext), strCorbaloc);

        //must store here in an array even if we resolve only one pair name/DNS ...
        omg.org.CosNaming.NameComponent[] name0 = { new omg.org.CosNaming.NameComponent(strObject, "") };

        // Resolving first makes an absent name a silent no-op rather than a failure. bUnbind
        // records whether anything was removed, so the trace line is written only then.
        try
        {
          ncRef.resolve(name0);
 
          //now unbind ...
          ncRef.unbind(name0);
          bUnbind = true;

        }
        catch(omg.org.CosNaming.NamingContext_package.NotFound)
        {
          //ok, is already unbound
        }
      }
      catch(Exception e)
      {
        throw new ConnectionException("Could not (re-)bind to Namingservice <"+strCorbaloc+"> ; ErrorMess = "+e.Message);
      }

      if(bUnbind)
        Trace.WriteLine("unbind("+strObject+")");
    }

    private void AddMapping(string localtype, string idltype, string map)
    {
      try
      {
        Type clsType = System.Type.GetType(localtype, true);
        Type idlType = System.Type.GetType(idltype, true);
        Type mapperType = System.Type.GetType(map, true);
        Ch.Elca.Iiop.Idl.ICustomMapper Instance = (Ch.Elca.Iiop.Idl.ICustomMapper) Activator.CreateInstance(mapperType);
        Ch.Elca.Iiop.Idl.CustomMapperRegistry reg = Ch.Elca.Iiop.Idl.CustomMapperRegistry.GetSingleton();
    
        reg.AddMapping(clsType, idlType, Instance);
      }
      catch (Exception e)
      {
        Console.WriteLine("custom mapper not loadable: " + e);
        throw e;
      }
    }

    private string resolveClientIP()
    {
      string firstAddrOK = null;
      int IPv4count = 0;

      // Example: with IPv4 addresses A and B where only B reaches the server, A's failure is
      // traced and B is returned. After the first success, later addresses are only counted.
      IPAddress[] addrs = Dns.GetHostAddresses(Dns.GetHostName());

      foreach(IPAddress iAdr in addrs)
      {
        if (iAdr.AddressFamily == AddressFamily.InterNetwork)
        {
          IPv4count++;

          if(firstAddrOK==null)
          {
            IPEndPoint ieClientEndpoint = new IPEndPoint(IPAddress.Parse(iAdr.ToString()),0);
            // Binding the TcpClient to this local address on port 0 makes the probe go out through
            // that address, which shows whether the server can be reached from it.
            TcpClient clientSer = new TcpClient(ieClientEndpoint);

            try
            {
              clientSer.Connect(m_strHostName, m_iHostPort);
              firstAddrOK = iAdr.ToString();
              clientSer.Close();
            }
            catch(Exception ex)
            {
              clientSer.Close();
              Trace.WriteLine(@"resolveClientIP: Connection fails using "+iAdr+" due to: "+ex.Message);
            }
          }
        }
      }

			// With a single IPv4 address there is nothing to choose, so null is returned even
			// after a successful probe, just as it is when no address connected.
			if(firstAddrOK==null || IPv4count == 1)
			{
        Trace.WriteLine(@"resolveClientIP done");
        return null;//use default behavior of IISIOP
			}

			Trace.WriteLine(@"resolveClientIP: Connection succesfull using "+firstAddrOK);

      return firstAddrOK;
		}
	}
}
