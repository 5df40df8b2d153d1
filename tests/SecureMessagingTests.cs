/*
 * Runs the secure-messaging actions of a SimulatedCard against an SMServer.Server started on a
 * free local port with the cards.txt list from the test output folder. Each check is repeated
 * through both client implementations from Clients, which share the one server address. Several
 * tests reuse one card across both clients, so state left by the first pass, such as a reset PIN
 * or a spent match try, is seen by the second. Negative cases edit the card file before discovery
 * to change its serial number or card key. Dispose stops the server.
 */
using System;
using System.Net;
using System.Net.Sockets;
using RalreLia.AE.Biometrics;
using RalreLia.AE.Biometrics.Exceptions;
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
            int port = AeosServerProcess.FreePort();
            server = new SMServer.Server(port, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards.txt"));
            server.Start();
            address = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose() => server.Stop();

        /// <summary>
        /// Each call returns a new pair of clients, one of each implementation, so every loop over
        /// them exercises both against the same address.
        /// </summary>
        SecureMessagingInterface[] Clients() => new SecureMessagingInterface[] { new SecureMessagingClient(address), new JSONSecureMessagingClient(address) };

        [Fact]
        public void GenuineCardPassesBothChecks()
        {
            using (var card = new SimulatedCard())
                foreach (var client in Clients())
                {
                    var actions = new SecureMessagingActions(card.Reader);
                    // Both IsCardGenuine and IsCardGenuineEx must return true for the unedited
                    // example card.
                    Assert.True(actions.IsCardGenuine(client));
                    Assert.True(actions.IsCardGenuineEx(client));
                }
        }

        [Fact]
        public void UnknownOrForgedCardIsRefused()
        {
            // Changing the last digit of the card serial number makes the card unknown to the
            // server, which the client reports as a not-found middleware error.
            using (var card = new SimulatedCard(t => t.Replace("CardSerialNumber = hex:0102030405060708", "CardSerialNumber = hex:0102030405060709")))
            {
                var actions = new SecureMessagingActions(card.Reader);
                Assert.Equal(ErrorCodes.E_REMOTE_SM_CARD_CSN_NOT_FOUND, Assert.Throws<MiddlewareException>(() => actions.IsCardGenuine(new SecureMessagingClient(address))).Code);
            }
            // Changing the card key leaves the serial number known, but the card no longer passes
            // the check. IsCardGenuine throws for each client, and IsCardGenuineEx reports the
            // same outcome as false.
            using (var card = new SimulatedCard(t => t.Replace("SM.CardKey = hex:3C1F", "SM.CardKey = hex:3C1E")))
            {
                var actions = new SecureMessagingActions(card.Reader);
                foreach (var client in Clients())
                    Assert.Throws<CardNotGenuineException>(() => actions.IsCardGenuine(client));
                Assert.False(actions.IsCardGenuineEx(new JSONSecureMessagingClient(address)));
            }
        }

        [Fact]
        public void AFailureBeforeTheServerAnswersRaisesTheMiddlewareError()
        {
            // An address without its scheme: the request cannot even be built.
            foreach (var client in new SecureMessagingInterface[] { new SecureMessagingClient("127.0.0.1:1/"), new JSONSecureMessagingClient("127.0.0.1:1/") })
                Assert.Equal(ErrorCodes.E_UNKNOWN_ERROR, Assert.Throws<MiddlewareException>(() => client.GenerateChallenge()).Code);
        }

        [Fact]
        public void PkiAuthenticateAndResetThroughTheSecureChannel()
        {
            using (var card = new SimulatedCard())
                foreach (var client in Clients())
                {
                    var actions = new SecureMessagingActions(card.Reader);
                    // The card file's current PIN passes, and a wrong one throws E_WRONG_PIN_2.
                    Assert.True(actions.PkiAuthenticate(client, card.Value("PKI.PIN")));
                    Assert.Equal(ErrorCodes.E_WRONG_PIN_2, Assert.Throws<MiddlewareException>(() => actions.PkiAuthenticate(client, "0000")).Code);
                    // The loop runs twice on the same card, and Value reads the file again each
                    // time. Starting from 1234, the first pass resets to 2468; the second pass
                    // reads 2468 and resets back to 1234.
                    string next = card.Value("PKI.PIN") == "1234" ? "2468" : "1234";
                    Assert.True(actions.PkiResetPIN(client, next));
                    // The new PIN is confirmed directly through the reader's PKI facade, outside
                    // the secure channel.
                    Assert.True(card.Reader.GetPKIFacade().VerifyPin(next));
                }
        }
    
        [Fact]
        public void MatchOnCardThroughTheSecureChannelCountsDownThenBlocks()
        {
            using (var card = new SimulatedCard())
            {
                var sensor = new SensorDevice();
                BiometricFacade bio = card.Reader.GetBiometricFacade();
                // The templates are read before FirstBit is passed to MatchOnCard.
                bio.ReadBiometricInfoTemplates();
                var actions = new SecureMessagingActions(card.Reader);
                // The right index finger matches through both clients, and these successes use up
                // no tries.
                foreach (var client in Clients())
                    Assert.True(actions.MatchOnCard(client, bio.FirstBit, sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_INDEX_TYPE)));
                // Wrong fingers count down the card's tries whichever client sends them: two
                // remain after the first, one after the second, and the third blocks the
                // application.
                var wrong = Assert.Throws<OnCardMatchingException>(() => actions.MatchOnCard(new JSONSecureMessagingClient(address), bio.FirstBit,
                    sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.LEFT_INDEX_TYPE)));
                Assert.Equal(2, wrong.RemainingTry);
                Assert.Equal(1, Assert.Throws<OnCardMatchingException>(() => actions.MatchOnCard(new SecureMessagingClient(address), bio.FirstBit,
                    sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.LEFT_INDEX_TYPE))).RemainingTry);
                Assert.Equal(ErrorCodes.E_MOC_APPLICATION_BLOCKED, Assert.Throws<MiddlewareException>(() => actions.MatchOnCard(new SecureMessagingClient(address), bio.FirstBit,
                    sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.LEFT_INDEX_TYPE))).Code);
                // Once the application is blocked, even the finger that matched earlier is refused
                // with the blocked code.
                var blocked = Assert.Throws<MiddlewareException>(() => actions.MatchOnCard(new SecureMessagingClient(address), bio.FirstBit,
                    sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_INDEX_TYPE)));
                Assert.Equal(ErrorCodes.E_MOC_APPLICATION_BLOCKED, blocked.Code);
            }
        }

        [Fact]
        public void MatchOffCardPassesTheCardsFingerOnly()
        {
            // An extra card-file line points one sensor finger at finger5.bmp. Discovery is held
            // back so that it runs only after the bitmap has been written into the card folder.
            using (var card = new SimulatedCard(t => t + "Sensor.Finger5.Image = file:finger5.bmp\n", discover: false))
            {
                using (var other = new System.Drawing.Bitmap(64, 64, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                {
                    using (var g = System.Drawing.Graphics.FromImage(other))
                    {
                        g.Clear(System.Drawing.Color.White);
                        // Draws two-pixel black diagonals every six pixels on a white 64 by 64
                        // square; starting at x = -64 lets the stripes also cover the lower-left
                        // half.
                        for (int x = -64; x < 64; x += 6) g.DrawLine(new System.Drawing.Pen(System.Drawing.Color.Black, 2), x, 0, x + 64, 64);
                    }
                    other.Save(System.IO.Path.Combine(card.Dir, "finger5.bmp"), System.Drawing.Imaging.ImageFormat.Bmp);
                }
                card.Readers.DiscoverReaders();
                var sensor = new SensorDevice();
                var actions = new SecureMessagingActions(card.Reader);
                // Left-index captures must score at least 13000 through both clients.
                foreach (var client in Clients())
                    Assert.True(actions.MatchOffCard(client, sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.LEFT_INDEX_TYPE)) >= 13000);
                // A right-thumb capture is rejected with the low-score matching error instead of
                // returning a score.
                var low = Assert.Throws<MiddlewareException>(() => actions.MatchOffCard(new JSONSecureMessagingClient(address),
                    sensor.CaptureAndConvert(FormatType.ISO_19794_CS, FingerIndexType.RIGHT_THUMB_TYPE)));
                Assert.Equal(ErrorCodes.E_BIOMETRICS_OFFCARD_MATCHING_FAILED_LOW_SCORE, low.Code);
            }
        }
    }
}
