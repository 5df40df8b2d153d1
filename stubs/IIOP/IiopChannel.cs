/*
 * Stand-in for IIOP.NET (Ch.Elca.Iiop, Ch.Elca.Iiop.Idl, omg.org.CosNaming, Corba), which no
 * package registry serves. Only the members that this project calls are here. IiopChannel carries
 * the calls over .NET Remoting's TCP channel: it listens on the given port, and a
 * corbaloc::host:port/key URL reaches the object published under that key at tcp://host:port/key.
 */
using System;
using System.Collections;
using System.Net;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;

namespace Ch.Elca.Iiop
{
    public class IiopChannel : IChannelReceiver, IChannelSender
    {
        public const string DefaultName = "IIOPChannel";
        private readonly TcpChannel m_tcp;

        public IiopChannel(int port) : this(new Hashtable { ["port"] = port })
        {
        }

        /// <summary>Takes "port" and "machineName" as IIOP.NET does; object references carry the
        /// machine name, the host name when none is given.</summary>
        public IiopChannel(IDictionary properties)
        {
            Hashtable props = new Hashtable(properties);
            props["name"] = DefaultName;
            if (!props.Contains("machineName"))
                props["machineName"] = Dns.GetHostName();
            m_tcp = new TcpChannel(props, null, new BinaryServerFormatterSinkProvider { TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full });
        }

        public string ChannelName { get { return DefaultName; } }
        public int ChannelPriority { get { return m_tcp.ChannelPriority; } }
        public object ChannelData { get { return m_tcp.ChannelData; } }

        public string Parse(string url, out string objectURI)
        {
            return m_tcp.Parse(ToTcpUrl(url), out objectURI);
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
        {
            IMessageSink sink = m_tcp.CreateMessageSink(url == null ? null : ToTcpUrl(url), remoteChannelData, out objectURI);
            return sink == null ? null : new CorbalocSink(sink);
        }

        public string[] GetUrlsForUri(string objectURI) { return m_tcp.GetUrlsForUri(objectURI); }
        public void StartListening(object data) { m_tcp.StartListening(data); }
        public void StopListening(object data) { m_tcp.StopListening(data); }

        /// <summary>corbaloc::host:port/key becomes tcp://host:port/key; other URLs pass as they are.</summary>
        private static string ToTcpUrl(string url)
        {
            const string corbaloc = "corbaloc::";
            return url.StartsWith(corbaloc) ? "tcp://" + url.Substring(corbaloc.Length) : url;
        }

        /// <summary>Sends each call with its target's corbaloc URL turned into the TCP one.</summary>
        private class CorbalocSink : IMessageSink
        {
            private readonly IMessageSink m_next;

            public CorbalocSink(IMessageSink next) { m_next = next; }

            public IMessageSink NextSink { get { return m_next; } }

            public IMessage SyncProcessMessage(IMessage msg)
            {
                return m_next.SyncProcessMessage(Translate(msg));
            }

            public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
            {
                return m_next.AsyncProcessMessage(Translate(msg), replySink);
            }

            private static IMessage Translate(IMessage msg)
            {
                string uri = msg.Properties["__Uri"] as string;
                if (uri != null)
                    msg.Properties["__Uri"] = ToTcpUrl(uri);
                return msg;
            }
        }
    }
}
