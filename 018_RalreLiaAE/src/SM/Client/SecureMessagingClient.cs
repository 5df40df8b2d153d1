/*
 * Forwards secure-messaging, PIN-ciphering, card-status, authentication and fingerprint-matching
 * steps to a remote server, one HTTP POST per call, as an implementation of
 * SecureMessagingInterface. Each public method packs its byte arrays as Base64 into a Hashtable.
 * SendRequest then turns that table into a form body through CreateMessage, posts it to the single
 * configured address and collects any Set-Cookie values through ParseCookie. CheckErrors turns a
 * response with a leading minus sign into a MiddlewareException, and GetResult or GetRawResult
 * decodes any other response. The cookie table is the only state kept between calls, so every call
 * made through one instance presents the same cookies to the server.
 */
using System;
using System.IO;
using System.Net;
using System.Collections;
using System.Text;

using RalreLia.AE.Biometrics;
using RalreLia.AE.Exceptions;
using RalreLia.AE.Utils;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using RalreLia.AE.ReadersMgt;


namespace RalreLia.AE.SM.Client
{
    /// <summary>
    /// to use the wrapper in a server mode
    /// </summary>
    public class SecureMessagingClient : SecureMessagingInterface
    {
        #region Variables
        /// <summary>
        /// Maps cookie names to values. ParseCookie fills it from each response and every later
        /// request replays it. Entries are overwritten but never removed for the life of the
        /// instance.
        /// </summary>
        protected Hashtable cookies;
        /// <summary>
        /// The full URL that every request is posted to. No path or query is added per action,
        /// because the action name travels in the body instead.
        /// </summary>
        protected string serverAddress = "";
        #endregion

        #region Constructor
        public SecureMessagingClient(string address)
        {
            this.serverAddress = address;
            this.cookies = new Hashtable();
        }
        #endregion

        #region methods implementing the SecureMessagingInterface
        /// <summary>
        /// The answer here is not hex-decoded by GetResult: the raw text goes through
        /// Utils.StringToByteArray instead, as in PkiGenerateSessionKeys.
        /// </summary>
        public byte[] MocGenerateSessionKeys(byte[] CardCryptogram)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CardCryptogram", Convert.ToBase64String(CardCryptogram));
            string wrapperResponse = SendRequest("MocGenerateSessionKeys", hashTable);
            CheckErrors(wrapperResponse);
            return Utils.Utils.StringToByteArray(GetRawResult(wrapperResponse));
        }

        public byte[] MocBuildSMCommand(byte[] APDU_Command, byte[] APDU_Data, int SM_Command_Case)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("APDU_Command", Convert.ToBase64String(APDU_Command));
            hashTable.Add("APDU_Data", Convert.ToBase64String(APDU_Data));
            // The case number travels as its decimal text, so 3 becomes "3".
            hashTable.Add("SM_Command_Case", "" + SM_Command_Case);
            string wrapperResponse = SendRequest("MocBuildSMCommand", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] MocMutualAuthentication(byte[] CSN, byte[] RNDICC, byte[] SNICC)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CSN", Convert.ToBase64String(CSN));
            hashTable.Add("RNDICC", Convert.ToBase64String(RNDICC));
            hashTable.Add("SNICC", Convert.ToBase64String(SNICC));
            string wrapperResponse = SendRequest("MocMutualAuthentication", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] GenerateChallenge()
        {
            // A null parameter table makes CreateMessage emit only "Action=GenerateChallenge".
            string wrapperResponse = SendRequest("GenerateChallenge", null);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] GenerateCipheredPIN(byte[] CSN, byte[] CardCryptogram)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CSN", Convert.ToBase64String(CSN));
            hashTable.Add("CardCryptogram", Convert.ToBase64String(CardCryptogram));
            string wrapperResponse = SendRequest("GenerateCipheredPIN", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] GenerateFamilyBookCipheredPIN(byte[] CSN, byte[] CardCryptogram)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CSN", Convert.ToBase64String(CSN));
            hashTable.Add("CardCryptogram", Convert.ToBase64String(CardCryptogram));
            string wrapperResponse = SendRequest("GenerateFamilyBookCipheredPIN", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public string CheckCardStatus(byte[] CSN, byte[] CardCryptogram)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CSN", Convert.ToBase64String(CSN));
            // The cryptogram is posted under the field name Crycks, not under CardCryptogram as in
            // the other calls.
            hashTable.Add("Crycks", Convert.ToBase64String(CardCryptogram));
            string wrapperResponse = SendRequest("CheckCardStatus", hashTable);
            CheckErrors(wrapperResponse);
            return GetRawResult(wrapperResponse);
        }

        public string CompleteAuthentication(byte[] signature, byte[] certificate)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("Signature", Convert.ToBase64String(signature));
            hashTable.Add("Certificate", Convert.ToBase64String(certificate));
            string wrapperResponse = SendRequest("CompleteAuthentication", hashTable);
            CheckErrors(wrapperResponse);
            return GetRawResult(wrapperResponse);
        }

        /// <summary>
        /// Returns -1 when the server answers with an empty body. Returns 0 for any other body that
        /// passed CheckErrors.
        /// </summary>
        public long CloseSMContexts()
        {
            string wrapperResponse = SendRequest("CloseSMContexts", null);
            CheckErrors(wrapperResponse);
            if (wrapperResponse == null || "".Equals(wrapperResponse))
            {
                return -1;
            }
            else return 0;
        }

        /// <summary>
        /// Sends the raw pixel buffer as Base64, with its width, height and finger index as decimal
        /// text. The match outcome comes back as the unparsed response text.
        /// </summary>
        public string MatchOnServer(byte[] fingerprintsBinaryData, FTP_Image capturedImage)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("FingerprintsBinaryData", Convert.ToBase64String(fingerprintsBinaryData));
            hashTable.Add("FingerIndex", "" + capturedImage.FingerIndex);
            hashTable.Add("Image", Convert.ToBase64String(capturedImage.Pixels));
            hashTable.Add("Width", "" + capturedImage.Width);
            hashTable.Add("Height", "" + capturedImage.Height);
            string wrapperResponse = SendRequest("MatchOnServer", hashTable);
            CheckErrors(wrapperResponse);
            return GetRawResult(wrapperResponse);
        }

        public byte[] PkiGenerateSessionKeys(byte[] CardCryptogram)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CardCryptogram", Convert.ToBase64String(CardCryptogram));
            string wrapperResponse = SendRequest("PkiGenerateSessionKeys", hashTable);
            CheckErrors(wrapperResponse);
            return Utils.Utils.StringToByteArray(GetRawResult(wrapperResponse));
        }

        public byte[] PkiBuildSMResetCommand(byte[] APDU_Command, byte[] NewPIN)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("APDU_Command", Convert.ToBase64String(APDU_Command));
            hashTable.Add("NewPIN", Convert.ToBase64String(NewPIN));
            String wrapperResponse = SendRequest("PkiBuildSMResetCommand", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] PkiMutualAuthentication(byte[] CSN, byte[] RNDICC, byte[] SNICC)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CSN", Convert.ToBase64String(CSN));
            hashTable.Add("RNDICC", Convert.ToBase64String(RNDICC));
            hashTable.Add("SNICC", Convert.ToBase64String(SNICC));
            string wrapperResponse = SendRequest("PkiMutualAuthentication", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] PkiBuildSMCommand(byte[] APDU_Command)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("APDU_Command", Convert.ToBase64String(APDU_Command));
            string wrapperResponse = SendRequest("PkiBuildSMCommand", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public byte[] VerifyMac(byte[] CardResponse)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("CardResponse", Convert.ToBase64String(CardResponse));
            string wrapperResponse = SendRequest("VerifyMac", hashTable);
            CheckErrors(wrapperResponse);
            return GetResult(wrapperResponse);
        }

        public string CompleteAuthenticationWithSPChallenge(byte[] signature, byte[] certificate, byte[] spChallenge)
        {
            Hashtable hashTable = new Hashtable();
            hashTable.Add("Signature", Convert.ToBase64String(signature));
            hashTable.Add("Certificate", Convert.ToBase64String(certificate));
            hashTable.Add("SPChallenge", Convert.ToBase64String(spChallenge));
            // Posted under the same action name as CompleteAuthentication; only the extra
            // SPChallenge field tells this request apart from the plain one.
            string wrapperResponse = SendRequest("CompleteAuthentication", hashTable);
            CheckErrors(wrapperResponse);
            return GetRawResult(wrapperResponse);
        }
        #endregion

        #region Send http requests and generic functions
        /// <summary>
        /// Builds and posts one form-encoded request and returns the whole response body as text. A
        /// refused or unreachable connection raises E_SERVER_ERROR. Every other WebException
        /// status, including HTTP error statuses that GetResponse throws, raises E_UNKNOWN_ERROR.
        /// Any other exception is written to the console and raises E_UNKNOWN_ERROR too.
        /// </summary>
        protected string SendRequest(string action, Hashtable parameters)
        {
            try
            {
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(this.serverAddress);
                req.Method = "POST";
                req.ContentType = "application/x-www-form-urlencoded";
                // A CookieContainer is attached only when something has been stored. Each stored
                // cookie is scoped to the host of the server address, so it is sent back to that
                // host with this request.
                if (cookies != null && cookies.Count > 0)
                {
                    req.CookieContainer = new CookieContainer();
                    IDictionaryEnumerator enumerator = cookies.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        string name = ((string)enumerator.Key).Trim();
                        string value = ((string)enumerator.Value).Trim();
                        req.CookieContainer.Add(new Cookie(name, value, "", req.RequestUri.Host));
                    }
                }
                string postData = CreateMessage(action, parameters);
                // The body is encoded as ASCII. The Base64 and decimal values built by the public
                // methods are plain ASCII text.
                byte[] dataBut = System.Text.Encoding.ASCII.GetBytes(postData);
                using (Stream postDataStream = req.GetRequestStream())
                {
                    postDataStream.Write(dataBut, 0, dataBut.Length);
                    postDataStream.Flush();
                }
                using (WebResponse resp = req.GetResponse())
                {
                    // Cookies are collected before the body is read, so a Set-Cookie from this
                    // response applies to the next request.
                    ParseCookie(resp);
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch( WebException ex)
            {
                if (ex.Response != null)
                    ex.Response.Close();
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    throw (new MiddlewareException(ErrorCodes.E_SERVER_ERROR));
                }
                else
                    throw new MiddlewareException(ErrorCodes.E_UNKNOWN_ERROR);
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw new MiddlewareException(ErrorCodes.E_UNKNOWN_ERROR);
            }
        }

        /// <summary>
        /// Produces Action=&lt;action&gt;, followed by &amp;key=value for each entry. For example,
        /// VerifyMac with one field gives Action=VerifyMac&amp;CardResponse=&lt;Base64 text&gt;.
        /// Values are appended URL-encoded. Hashtable enumeration order is unspecified, so the
        /// order of several fields in the body is not fixed.
        /// </summary>
        protected virtual string CreateMessage(string action, Hashtable parameters)
        {
            StringBuilder requestBody = new StringBuilder("Action=");
            requestBody.Append(action);
            if (parameters != null)
            {
                IDictionaryEnumerator it = parameters.GetEnumerator();
                while (it.MoveNext())
                {
                    requestBody.Append("&");
                    requestBody.Append(it.Key);
                    requestBody.Append("=");
                    requestBody.Append(WebUtility.UrlEncode(Convert.ToString(it.Value)));
                }
            }
            return requestBody.ToString();
        }

        /// <summary>
        /// Reads the Set-Cookie header and stores every name=value pair found between semicolons,
        /// except the path, httponly, expires, domain and max-age attributes, which are compared in lower case. For example,
        /// "SID=ab12; Path=/; HttpOnly" stores only cookies["SID"] = "ab12". A part with no '=' is
        /// stored with an empty value. Any exception while parsing is swallowed, so the response
        /// body is still returned.
        /// </summary>
        protected void ParseCookie(WebResponse resp)
        {
            ArrayList exclude = new ArrayList();
            exclude.Add("path");
            exclude.Add("httponly");
            exclude.Add("expires");
            exclude.Add("domain");
            exclude.Add("max-age");
            try
            {
                string cookie = resp.Headers["Set-Cookie"];
                if (cookie == null)
                    return;
                String[] lines = cookie.Split(';');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i] != null && !"".Equals(lines[i].Trim()))
                    {
                        String[] keypairs = lines[i].Split(new char[] { '=' }, 2);
                        String key = (keypairs == null || keypairs.Length == 0 ? "" : keypairs[0].Trim());
                        String value = (keypairs == null || keypairs.Length < 2 ? "" : keypairs[1].Trim());
                        if (!exclude.Contains(key.ToLower()))
                            cookies[key] = value;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A body starting with '-' is read as a negative error code, so "-12" raises
        /// MiddlewareException(-12). int.Parse throws FormatException if the rest is not a plain
        /// integer. Null and every other body pass without effect.
        /// </summary>
        protected virtual void CheckErrors(string response)
        {
            if (response != null && response.StartsWith("-"))
            {
                throw new MiddlewareException(int.Parse(response));
            }
        }

        /// <summary>
        /// Decodes the body with Utils.HexToByteArray. An empty or null body yields null rather
        /// than an empty array, so callers get null in that case.
        /// </summary>
        protected virtual byte[] GetResult(string response)
        {
            if (response == null || "".Equals(response))
            {
                return null;
            }
            else return Utils.Utils.HexToByteArray(response);
        }

        /// <summary>
        /// Turns an empty body into null and otherwise returns the text unchanged.
        /// </summary>
        protected virtual string GetRawResult(string response)
        {
            if (response == null || "".Equals(response))
            {
                return null;
            }
            else return response;
        }
        #endregion
    }
}
