/*
 * Stand-in for the validation / secure-messaging server that SecureMessagingClient and
 * JSONSecureMessagingClient post to. It listens on 127.0.0.1 at the port given on its command
 * line, knows the cards listed in a cards file (card serial number = the card's SM key), and
 * answers each Action of the two clients with the scheme the card stand-in uses
 * (stubs/UAE_IDCardLib/sm.c): H(label, parts) = HMAC-SHA256 keyed with the card's key.
 * Form requests (Action=...&Name=base64) get hex answers; JSON requests (message={...}) get
 * {"result": base64}. Errors are the managed code's negative codes. A session lives in a cookie.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json.Linq;

namespace SMServer
{
    public class Session
    {
        public byte[] Key, Challenge, Rndicc, Rndifd, SessionKey;
        public string App;
    }

    public class Server
    {
        const string CardNotFound = "-509", SessionKeysFailed = "-525", MutualAuthFailed = "-526", SignatureInvalid = "-524",
                     NoAction = "-540", ParamsNull = "-515", ModuleNotAvailable = "-513";
        readonly Dictionary<string, byte[]> cards = new Dictionary<string, byte[]>();
        readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        readonly HttpListener listener = new HttpListener();

        public Server(int port, string cardsFile)
        {
            foreach (string line in File.ReadAllLines(cardsFile))
            {
                string[] kv = line.Split('=');
                if (line.TrimStart().StartsWith("#") || kv.Length != 2) continue;
                cards[kv[0].Trim().ToUpperInvariant()] = Hex(kv[1].Trim());
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: SMServer <port> [cards file]");
                return 2;
            }
            string cardsFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cards.txt");
            var server = new Server(int.Parse(args[0]), cardsFile);
            server.listener.Start();
            Console.WriteLine("SM server listening on 127.0.0.1:" + args[0]);
            server.Run();
            return 0;
        }

        public void Start() { listener.Start(); new System.Threading.Thread(Run) { IsBackground = true }.Start(); }
        public void Stop() { listener.Close(); }

        void Run()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try { Handle(ctx); } catch (Exception e) { Console.Error.WriteLine(e); ctx.Response.Abort(); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string body = new StreamReader(ctx.Request.InputStream, Encoding.ASCII).ReadToEnd();
            bool json = body.StartsWith("message=");
            var p = new Dictionary<string, string>();
            if (json)
                foreach (var prop in JObject.Parse(WebUtility.UrlDecode(body.Substring("message=".Length))).Properties()) p[prop.Name] = (string)prop.Value;
            else
                foreach (string pair in body.Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq > 0) p[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            string id = ctx.Request.Cookies["SMSESSION"]?.Value;
            if (id == null || !sessions.ContainsKey(id))
            {
                id = Guid.NewGuid().ToString("N");
                sessions[id] = new Session();
                ctx.Response.AppendHeader("Set-Cookie", "SMSESSION=" + id + "; path=/");
            }
            string action;
            p.TryGetValue("Action", out action);
            Console.WriteLine("Action " + action);
            object result;
            try { result = Answer(action ?? "", p, sessions[id]); }
            catch (FormatException) { result = ParamsNull; }
            catch (KeyNotFoundException) { result = ParamsNull; }
            string text = result is byte[] bytes ? (json ? Convert.ToBase64String(bytes) : BitConverter.ToString(bytes).Replace("-", ""))
                                                 : (string)result;
            if (json) text = new JObject { ["result"] = text }.ToString(Newtonsoft.Json.Formatting.None);
            byte[] answer = Encoding.ASCII.GetBytes(text);
            ctx.Response.OutputStream.Write(answer, 0, answer.Length);
            ctx.Response.Close();
        }

        static byte[] H(byte[] key, string label, params byte[][] parts)
        {
            using (var mac = new HMACSHA256(key))
                return mac.ComputeHash(Encoding.ASCII.GetBytes(label).Concat(parts.SelectMany(b => b)).ToArray());
        }

        static byte[] Take(byte[] b, int n) { return b.Take(n).ToArray(); }

        static byte[] Hex(string s)
        {
            return Enumerable.Range(0, s.Length / 2).Select(i => Convert.ToByte(s.Substring(2 * i, 2), 16)).ToArray();
        }

        byte[] CardKey(string csnBase64)
        {
            byte[] key;
            return cards.TryGetValue(BitConverter.ToString(Convert.FromBase64String(csnBase64)).Replace("-", ""), out key) ? key : null;
        }

        static byte[] Random(int n)
        {
            byte[] r = new byte[n];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(r);
            return r;
        }

        static byte[] Arg(Dictionary<string, string> p, string name) { return Convert.FromBase64String(p[name]); }

        object Answer(string action, Dictionary<string, string> p, Session s)
        {
            switch (action)
            {
                case "GenerateChallenge":
                    return s.Challenge = Random(8);
                case "GenerateCipheredPIN":
                case "GenerateFamilyBookCipheredPIN":
                {
                    byte[] key = CardKey(p["CSN"]);
                    if (key == null) return CardNotFound;
                    return Take(H(key, "PIN", Arg(p, "CardCryptogram")), 10);
                }
                case "CheckCardStatus":
                {
                    byte[] key = CardKey(p["CSN"]);
                    if (key == null) return CardNotFound;
                    if (s.Challenge == null) return ParamsNull;
                    return Take(H(key, "IA", s.Challenge), 4).SequenceEqual(Arg(p, "Crycks")) ? "SUCCESS" : "NOT GENUINE";
                }
                case "MocMutualAuthentication":
                case "PkiMutualAuthentication":
                {
                    s.Key = CardKey(p["CSN"]);
                    if (s.Key == null) return CardNotFound;
                    s.App = action.Substring(0, 3).ToUpperInvariant();
                    s.Rndicc = Arg(p, "RNDICC");
                    s.Rndifd = Random(8);
                    s.SessionKey = null;
                    return s.Rndifd.Concat(Take(H(s.Key, s.App + "-IFD", s.Rndicc, s.Rndifd), 16)).ToArray();
                }
                case "MocGenerateSessionKeys":
                case "PkiGenerateSessionKeys":
                {
                    if (s.Key == null || s.App != action.Substring(0, 3).ToUpperInvariant()) return SessionKeysFailed;
                    if (!Take(H(s.Key, s.App + "-ICC", s.Rndifd, s.Rndicc), 16).SequenceEqual(Arg(p, "CardCryptogram"))) return MutualAuthFailed;
                    s.SessionKey = H(s.Key, s.App + "-KS", s.Rndicc, s.Rndifd);
                    return BitConverter.ToString(Take(H(s.SessionKey, "KCV"), 4)).Replace("-", "");
                }
                case "MocBuildSMCommand":
                    return Wrap(s, Arg(p, "APDU_Command").Concat(Arg(p, "APDU_Data")).ToArray());
                case "PkiBuildSMCommand":
                    return Wrap(s, Arg(p, "APDU_Command"));
                case "PkiBuildSMResetCommand":
                    return Wrap(s, Arg(p, "APDU_Command").Concat(Arg(p, "NewPIN")).ToArray());
                case "VerifyMac":
                {
                    byte[] response = Arg(p, "CardResponse");
                    if (s.SessionKey == null || response.Length < 8) return SessionKeysFailed;
                    byte[] data = Take(response, response.Length - 8);
                    return Take(H(s.SessionKey, "", data), 8).SequenceEqual(response.Skip(data.Length)) ? data : (object)"-257";
                }
                case "CompleteAuthentication":
                {
                    byte[] challenge = p.ContainsKey("SPChallenge") ? Arg(p, "SPChallenge") : s.Challenge;
                    var cert = new X509Certificate2(Arg(p, "Certificate"));
                    var rsa = (RSACryptoServiceProvider)cert.PublicKey.Key;
                    if (challenge == null || !rsa.VerifyData(challenge, "SHA1", Arg(p, "Signature"))) return SignatureInvalid;
                    return cert.Subject;
                }
                case "MatchOnServer":
                    return ModuleNotAvailable;
                case "CloseSMContexts":
                    s.Key = s.Challenge = s.SessionKey = null;
                    return "0";
                default:
                    return NoAction;
            }
        }

        static object Wrap(Session s, byte[] command)
        {
            if (s.SessionKey == null) return SessionKeysFailed;
            return command.Concat(Take(H(s.SessionKey, "", command), 8)).ToArray();
        }
    }
}
