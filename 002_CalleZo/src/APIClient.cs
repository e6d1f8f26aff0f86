/*
 * Sends JSON requests to the API server through one shared HttpClient and turns each reply into a
 * typed object. Every call appends a relative path to BaseAddress, sends through the lazily built
 * Client, and deserializes the body only when the status is exactly 200. A 401 reply calls
 * ServiceSessionExpire.SessionExpire, and any other failure yields default(T), so callers must
 * check for null or a default value. The bearer token from Utility.AuthToken is placed in the
 * client's default headers, which persist between calls and are shared by every method of an
 * instance.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CalleZo
{
	public class APIClient
	{
		/// <summary>
		/// Backing field for Client; because it is public, outside code can replace it, and setting
		/// it to null makes the next Client read build a fresh one.
		/// </summary>
		public HttpClient client;
		private static APIClient _instance;

		public APIClient()
		{
		}

		/// <summary>
		/// The API server's address, ending in a slash: CALLEZO_API_URL when it is set, else the
		/// app's own server.
		/// </summary>
		public static string BaseAddress
		{
			get
			{
				return Environment.GetEnvironmentVariable("CALLEZO_API_URL") ?? "https://api.members-network.example/";
			}
		}

		/// <summary>
		/// Built on first read: the handler unpacks gzip and deflate replies, a request may run
		/// five minutes before timing out, and the default headers start with only an Accept of
		/// application/json. Assigning a client through the setter skips all of this setup.
		/// </summary>
		public HttpClient Client
		{
			get
			{
			if (client == null)
			{

				var AddMessageHandler_Final = new HttpClientHandler
				{
					AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
				};
					client = new HttpClient(AddMessageHandler_Final);
					client.Timeout = TimeSpan.FromMinutes(5);

					client.DefaultRequestHeaders.Clear();
					client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
				}
				return client;
			}
			set
			{
				client = value;
			}
		}

		/// <summary>
		/// Callers that go through Instance share one client and so one set of default headers; the
		/// constructor is public, so separately created objects build their own clients.
		/// </summary>
		public static APIClient Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new APIClient();
				}
				return _instance;
			}
		}


		/// <summary>
		/// Adds no Authorization header itself; it sends whatever default headers the shared client
		/// holds at that moment, which may include a bearer header left by an earlier call.
		/// </summary>
		public async Task<T> ProcessTokenRequestAsync<T>(string uri, string payload)
		{
			try
			{
				// BaseAddress already ends in a slash, so a uri with a leading slash would produce
				// a double slash in the address.
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);

				var content = new StringContent(payload, Encoding.UTF8, "application/json");

				var response = await Client.PostAsync(uriFinal, content);
				// Only status 200 counts as success: a 201 or 204 reply passes IsSuccessStatusCode
				// yet falls to the else branch, and the method returns default(T).
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					// Extra JSON properties are ignored, and JSON nulls leave the target property
					// at its default instead of overwriting it.
					return JsonConvert.DeserializeObject<T>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					// A 401 ends the session before default(T) is returned; other non-200 codes
					// return default(T) without logging.
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (Exception ex)
			{
				// Network, timeout and deserialization errors are logged and turned into a
				// default(T) result instead of being thrown.
				Utility.LogException(ex);
			}
			return default(T);
		}

		public async Task<JResponse> ProcessRequestAsync<JResponse>(string uri, string contentType, string payload = "")
		{
			try
			{
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);
				var content = new StringContent(payload, Encoding.UTF8, contentType);

				// With a token present the default headers are cleared and given only the bearer
				// header, so the Accept header added at creation is gone afterwards; without a
				// token, headers left by earlier calls stay as they are.
				if (!String.IsNullOrWhiteSpace(Utility.AuthToken))
				{
					Client.DefaultRequestHeaders.Clear();
					Client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Utility.AuthToken));
				}

				var response = await Client.PostAsync(uriFinal, content);
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<JResponse>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
			return default(JResponse);
		}

		/// <summary>
		/// Same flow as the string overload, but the body is the JObject written as compact JSON; a
		/// null body throws inside the try, is logged, and yields default(T).
		/// </summary>
		public async Task<T> ProcessRequestAsync<T>(string uri, string contentType, JObject body)
		{
			try
			{
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);
				var content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, contentType);

				if (!String.IsNullOrWhiteSpace(Utility.AuthToken))
				{
					Client.DefaultRequestHeaders.Clear();
					Client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Utility.AuthToken));
				}

				var response = await Client.PostAsync(uriFinal, content);
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<T>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
			return default(T);
		}

		public async Task<T> ProcessPutRequestAsync<T>(string uri, string contentType, string payload = "")
		{
			try
			{
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);
				var content = new StringContent(payload, Encoding.UTF8, contentType);

				if (!String.IsNullOrWhiteSpace(Utility.AuthToken))
				{
					Client.DefaultRequestHeaders.Clear();
					Client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Utility.AuthToken));
				}

				var response = await Client.PutAsync(uriFinal, content);
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<T>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}

			return default(T);
		}

		/// <summary>
		/// Sends a DELETE with no request body and reads the reply by the same 200-only and 401
		/// rules.
		/// </summary>
		public async Task<T> ProcessDeleteRequestAsync<T>(string uri, string contentType)
		{
			try
			{
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);

				if (!String.IsNullOrWhiteSpace(Utility.AuthToken))
				{
					Client.DefaultRequestHeaders.Clear();
					Client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Utility.AuthToken));
				}

				var response = await Client.DeleteAsync(uriFinal);
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<T>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
			return default(T);
		}

		/// <summary>
		/// Unlike the other methods, a GET with a token also sets Accept to the requested content
		/// type, which defaults to application/json.
		/// </summary>
		public async Task<T> ProcessGetRequestAsync<T>(string uri, string contentType = "application/json")
		{
			try
			{
				string uriFinal = String.Format("{0}{1}", BaseAddress, uri);

				if (!String.IsNullOrWhiteSpace(Utility.AuthToken))
				{
					Client.DefaultRequestHeaders.Clear();
					Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(contentType));
					Client.DefaultRequestHeaders.Add("Authorization", string.Format("Bearer {0}", Utility.AuthToken));
				}

				var response = await Client.GetAsync(uriFinal);
				if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK && response.IsSuccessStatusCode)
				{
					var responseString = await response.Content.ReadAsStringAsync();
					return JsonConvert.DeserializeObject<T>(responseString, new JsonSerializerSettings
					{
						MissingMemberHandling = MissingMemberHandling.Ignore,
						NullValueHandling = NullValueHandling.Ignore
					});
				}
				else
				{
					if (response != null && response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
					{
						ServiceSessionExpire.SessionExpire();
					}
				}
			}
			catch (HttpRequestException exception)
			{
				// HttpRequestException is handled only by this clause, never by the general catch
				// below, so it is not logged. It is rethrown when its inner WebException reports
				// ConnectFailure or a status named NameResolutionFailure, so callers see an
				// exception when the server cannot be reached; any other HttpRequestException
				// returns default(T).
				if (exception?.InnerException is WebException)
				{
					// The second test compares the status's enum name as text.
					if (((WebException)exception.InnerException).Status == WebExceptionStatus.ConnectFailure || ((WebException)exception.InnerException).Status.ToString().Equals("NameResolutionFailure"))
					{
						throw;
					}
				}
			}
			catch (Exception ex)
			{
				Utility.LogException(ex);
			}
			return default(T);
		}
	}
}
