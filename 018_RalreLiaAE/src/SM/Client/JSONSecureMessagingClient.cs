using System;
using System.Collections;
using System.Net;
using RalreLia.AE.Exceptions;
using Newtonsoft.Json.Linq;

namespace RalreLia.AE.SM.Client
{
	/// <summary>
	/// Client for request authentication of JSON middleware messages.
	/// </summary>
	public class JSONSecureMessagingClient : SecureMessagingClient
	{
		public JSONSecureMessagingClient(string address)
			: base(address)
		{
		}

		/// <summary>
		/// Format a JSON message for sending to the middleware.
		/// </summary>
		/// <param name="action">The middleware action to perform.</param>
		/// <param name="parameters">Additional parameters as name/value pairs.</param>
		/// <returns>The request message.</returns>
		protected override String CreateMessage(String action, Hashtable parameters)
		{
			JObject message = new JObject();
			message.Add("Action", action);
			if (parameters != null)
			{
				IDictionaryEnumerator enumerator = parameters.GetEnumerator();
				while (enumerator.MoveNext())
				{
					string key = (string)enumerator.Key;
					message.Add(key, (string)enumerator.Value);
				}
			}
			return "message=" + WebUtility.UrlEncode(message.ToString(Newtonsoft.Json.Formatting.None));
		}

		/// <summary>
		/// Check the middleware response for any errors.
		/// </summary>
		/// <param name="response">The response to check.</param>
		protected override void CheckErrors(String response)
		{
			if (response != null)
			{
				try
				{
					JObject result = JObject.Parse(response);
					string value = result["result"].ToString();
					if (value.StartsWith("-"))
					{
						throw new MiddlewareException(Int32.Parse(value));
					}
				}
				catch (Newtonsoft.Json.JsonReaderException)
				{
					throw new MiddlewareException(ErrorCodes.E_UNKNOWN_ERROR);
				}
			}
		}

		/// <summary>
		/// Extract the byte array result.
		/// </summary>
		/// <param name="response">The response.</param>
		/// <returns>Any result data.</returns>
		protected override byte[] GetResult(String response)
		{
			if (response == null || "".Equals(response))
			{
				return null;
			}
			try
			{
				JObject result = JObject.Parse(response);
				string value = (string) result["result"];
				return System.Convert.FromBase64String(value);
			}
			catch (Newtonsoft.Json.JsonReaderException)
			{
				// we won't throw here since it may be an encrypted response
				return null;
			}
		}

		/// <summary>
		/// Extract the raw result. This will be the same content in base64 
		/// as for <see cref="GetResult"/>
		/// </summary>
		/// <param name="response">The response.</param>
		/// <returns>Any result data.</returns>
		protected override String GetRawResult(String response)
		{
			if (response == null || "".Equals(response))
			{
				return null;
			}
			try
			{
				JObject result = JObject.Parse(response);
				string value = (string) result["result"];
				return value;
			}
			catch (Newtonsoft.Json.JsonReaderException)
			{
				// we won't throw here since it may be an encrypted response
				return null;
			}
		}
	}
}
