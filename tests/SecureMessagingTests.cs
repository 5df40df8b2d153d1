using System;
using System.Net;
using System.Net.Sockets;
using RalreLia.AE.Exceptions;
using RalreLia.AE.SM.Client;
using Xunit;

namespace Security.Tests
{
    /// <summary>The card-side checks that need the validation server, against its stand-in on 127.0.0.1.</summary>
    public class SecureMessagingTests : IDisposable
    {
        readonly SMServer.Server server;
        readonly string address;

        public SecureMessagingTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new SMServer.Server(port, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards.txt"));
            server.Start();
            address = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose() => server.Stop();

        SecureMessagingInterface[] Clients() => new SecureMessagingInterface[] { new SecureMessagingClient(address), new JSONSecureMessagingClient(address) };

        [Fact]
        public void GenuineCardPassesBothChecks()
        {
            using (var card = new SimulatedCard())
                foreach (var client in Clients())
                {
                    var actions = new SecureMessagingActions(card.Reader);
                    Assert.True(actions.IsCardGenuine(client));
                    Assert.True(actions.IsCardGenuineEx(client));
                }
        }

        [Fact]
        public void UnknownOrForgedCardIsRefused()
        {
            using (var card = new SimulatedCard(t => t.Replace("CardSerialNumber = hex:0102030405060708", "CardSerialNumber = hex:0102030405060709")))
            {
                var actions = new SecureMessagingActions(card.Reader);
                Assert.Equal(ErrorCodes.E_REMOTE_SM_CARD_CSN_NOT_FOUND, Assert.Throws<MiddlewareException>(() => actions.IsCardGenuine(new SecureMessagingClient(address))).Code);
            }
            using (var card = new SimulatedCard(t => t.Replace("SM.CardKey = hex:3C1F", "SM.CardKey = hex:3C1E")))
            {
                var actions = new SecureMessagingActions(card.Reader);
                foreach (var client in Clients())
                    Assert.Throws<CardNotGenuineException>(() => actions.IsCardGenuine(client));
                Assert.False(actions.IsCardGenuineEx(new JSONSecureMessagingClient(address)));
            }
        }

        [Fact]
        public void PkiAuthenticateAndResetThroughTheSecureChannel()
        {
            using (var card = new SimulatedCard())
                foreach (var client in Clients())
                {
                    var actions = new SecureMessagingActions(card.Reader);
                    Assert.True(actions.PkiAuthenticate(client, card.Value("PKI.PIN")));
                    Assert.Equal(ErrorCodes.E_WRONG_PIN_2, Assert.Throws<MiddlewareException>(() => actions.PkiAuthenticate(client, "0000")).Code);
                    string next = card.Value("PKI.PIN") == "1234" ? "2468" : "1234";
                    Assert.True(actions.PkiResetPIN(client, next));
                    Assert.True(card.Reader.GetPKIFacade().VerifyPin(next));
                }
        }
    }
}
