// Stand-in for the IxroliaID sign-in service (an OpenID Connect provider) that servers from 2018.3 on
// sign the app's users in with: discovery, keys, authorize, token, userinfo, end session, revocation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// An OpenID Connect provider at BaseUrl for one public client (ClientId). The authorize page
	/// signs in, without a form, the seeded user named by the request's login_hint (the app sends
	/// the one GetClientConfiguration gives) or else SignInUser; it answers the code flow (PKCE)
	/// and the implicit flow. Tokens live until the program ends; ending the session or revoking
	/// a token ends its whole sign-in (access and refresh token).
	/// </summary>
	public class OpenIdProvider
	{
		public const string ClientId = "mobile-app";
		public const string Scopes = "openid email profile offline_access";
		public static readonly TimeSpan AccessTokenLifetime = TimeSpan.FromHours(1);

		/// <summary>
		/// One sign-in: the code it starts with, then the tokens issued for it and their refreshes.
		/// </summary>
		class Grant
		{
			public string Id = NewToken();
			public User User;
			public string Code;
			public DateTime CodeExpires;
			public string CodeChallenge;
			public string CodeChallengeMethod;
			public string RedirectUri;
			public string Nonce;
			public string Scope;
			public string AccessToken;
			public DateTime AccessTokenExpires;
			public string RefreshToken;
			public bool Revoked;
		}

		readonly Store _store;
		readonly RSA _key = new RSACryptoServiceProvider(2048);
		readonly string _keyId = NewToken().Substring(0, 16);
		readonly List<Grant> _grants = new List<Grant>();

		/// <summary>
		/// "http://127.0.0.1:port/": the provider's endpoints are under it; the issuer is it without
		/// the trailing slash.
		/// </summary>
		public string BaseUrl { get; set; }

		string Issuer => BaseUrl.TrimEnd('/');

		/// <summary>
		/// User name signed in when the request names no seeded user (default: the first seeded user).
		/// </summary>
		public string SignInUser { get; set; }

		public OpenIdProvider(Store store)
		{
			_store = store;
			SignInUser = store.Users.FirstOrDefault()?.UserName;
		}

		static readonly string[] Paths = { "/.well-known/openid-configuration", "/.well-known/openid-configuration/jwks", "/connect/authorize", "/connect/token", "/connect/userinfo", "/connect/endsession", "/connect/revocation" };

		public static bool Serves(string path)
		{
			return Paths.Contains(path, StringComparer.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The user name a valid (issued, unexpired, not revoked) access token was issued to, else null.
		/// </summary>
		public string AccessTokenUser(string accessToken)
		{
			lock (_grants)
			{
				var grant = _grants.FirstOrDefault(g => g.AccessToken == accessToken && !g.Revoked && g.AccessTokenExpires > DateTime.UtcNow);
				return grant?.User.UserName;
			}
		}

		/// <summary>
		/// Ends the sign-in the access or refresh token belongs to; false if it names none.
		/// </summary>
		public bool Revoke(string token)
		{
			lock (_grants)
			{
				var grant = _grants.FirstOrDefault(g => !g.Revoked && token != null && (g.AccessToken == token || g.RefreshToken == token));
				if (grant != null)
				{
					grant.Revoked = true;
				}
				return grant != null;
			}
		}

		public void Handle(HttpListenerContext context)
		{
			var request = context.Request;
			var query = Parse(request.Url.Query.TrimStart('?'));
			if (request.HttpMethod == "POST")
			{
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				{
					foreach (var field in Parse(reader.ReadToEnd()))
					{
						query[field.Key] = field.Value;
					}
				}
			}
			switch (request.Url.AbsolutePath.ToLowerInvariant())
			{
				case "/.well-known/openid-configuration": Json(context, 200, Discovery()); break;
				case "/.well-known/openid-configuration/jwks": Json(context, 200, Keys()); break;
				case "/connect/authorize": Authorize(context, query); break;
				case "/connect/token": Token(context, query); break;
				case "/connect/userinfo": UserInfo(context); break;
				case "/connect/endsession": EndSession(context, query); break;
				case "/connect/revocation": Revoke(Value(query, "token")); Json(context, 200, new JObject()); break;
			}
		}

		JObject Discovery()
		{
			return new JObject
			{
				["issuer"] = Issuer,
				["jwks_uri"] = BaseUrl + ".well-known/openid-configuration/jwks",
				["authorization_endpoint"] = BaseUrl + "connect/authorize",
				["token_endpoint"] = BaseUrl + "connect/token",
				["userinfo_endpoint"] = BaseUrl + "connect/userinfo",
				["end_session_endpoint"] = BaseUrl + "connect/endsession",
				["revocation_endpoint"] = BaseUrl + "connect/revocation",
				["scopes_supported"] = new JArray(Scopes.Split(' ')),
				["claims_supported"] = new JArray("sub", "name", "preferred_username"),
				["grant_types_supported"] = new JArray("authorization_code", "refresh_token", "implicit"),
				["response_types_supported"] = new JArray("code", "token", "id_token", "id_token token"),
				["response_modes_supported"] = new JArray("query", "fragment"),
				["token_endpoint_auth_methods_supported"] = new JArray("client_secret_post"),
				["subject_types_supported"] = new JArray("public"),
				["id_token_signing_alg_values_supported"] = new JArray("RS256"),
				["code_challenge_methods_supported"] = new JArray("plain", "S256")
			};
		}

		JObject Keys()
		{
			var parameters = _key.ExportParameters(false);
			var key = new JObject
			{
				["kty"] = "RSA",
				["use"] = "sig",
				["kid"] = _keyId,
				["alg"] = "RS256",
				["n"] = Base64Url(parameters.Modulus),
				["e"] = Base64Url(parameters.Exponent)
			};
			return new JObject { ["keys"] = new JArray(key) };
		}

		/// <summary>
		/// Signs the user in and sends the browser to the redirect URI: with a code (response_type
		/// "code", in the query unless response_mode says fragment) or with the tokens in the fragment
		/// (implicit: "token", "id_token", "id_token token").
		/// </summary>
		void Authorize(HttpListenerContext context, Dictionary<string, string> query)
		{
			var redirectUri = Value(query, "redirect_uri");
			if (Value(query, "client_id") != ClientId || string.IsNullOrEmpty(redirectUri))
			{
				Page(context, 400, "Sign-in error", "Unknown client or no redirect URI.");
				return;
			}
			var responseType = string.Join(" ", (Value(query, "response_type") ?? "").Split(' ').Where(t => t != "").OrderBy(t => t));
			var answer = new Dictionary<string, string>();
			var user = _store.FindUser(Value(query, "login_hint") ?? SignInUser);
			var fragment = responseType != "code" || Value(query, "response_mode") == "fragment";
			if (user == null)
			{
				answer["error"] = "access_denied";
			}
			else if (responseType != "code" && responseType != "token" && responseType != "id_token" && responseType != "id_token token")
			{
				answer["error"] = "unsupported_response_type";
			}
			else if (responseType.Contains("id_token") && string.IsNullOrEmpty(Value(query, "nonce")))
			{
				answer["error"] = "invalid_request";
				answer["error_description"] = "nonce required";
			}
			else
			{
				var grant = new Grant
				{
					User = user,
					RedirectUri = redirectUri,
					Nonce = Value(query, "nonce"),
					Scope = Value(query, "scope") ?? "openid",
					CodeChallenge = Value(query, "code_challenge"),
					CodeChallengeMethod = Value(query, "code_challenge_method") ?? "plain"
				};
				if (responseType == "code")
				{
					grant.Code = NewToken();
					grant.CodeExpires = DateTime.UtcNow.AddMinutes(5);
					answer["code"] = grant.Code;
					answer["scope"] = grant.Scope;
				}
				else
				{
					IssueTokens(grant, responseType.Split(' ').Contains("token"), responseType.Split(' ').Contains("id_token"), false, true, answer);
				}
				lock (_grants)
				{
					_grants.Add(grant);
				}
			}
			if (query.ContainsKey("state"))
			{
				answer["state"] = query["state"];
			}
			Redirect(context, redirectUri, answer, fragment);
		}

		/// <summary>
		/// Fills the token answer: a new access token, the sign-in's refresh token (code flow, when
		/// offline_access was asked for; it lasts as long as the sign-in, as the app stores the
		/// first one it gets) and an id token carrying the nonce (first issue only),
		/// at_hash and the sign-in's sid.
		/// </summary>
		void IssueTokens(Grant grant, bool accessToken, bool idToken, bool refreshToken, bool withNonce, Dictionary<string, string> answer)
		{
			var now = DateTime.UtcNow;
			if (accessToken)
			{
				grant.AccessToken = NewToken();
				grant.AccessTokenExpires = now + AccessTokenLifetime;
				answer["access_token"] = grant.AccessToken;
				answer["token_type"] = "Bearer";
				answer["expires_in"] = ((int)AccessTokenLifetime.TotalSeconds).ToString();
				answer["scope"] = grant.Scope;
				if (refreshToken && grant.Scope.Split(' ').Contains("offline_access"))
				{
					grant.RefreshToken = grant.RefreshToken ?? NewToken();
					answer["refresh_token"] = grant.RefreshToken;
				}
			}
			if (idToken)
			{
				var claims = new JObject
				{
					["iss"] = Issuer,
					["sub"] = grant.User.UserName,
					["aud"] = ClientId,
					["iat"] = Seconds(now),
					["nbf"] = Seconds(now),
					["exp"] = Seconds(now.AddMinutes(5)),
					["auth_time"] = Seconds(now),
					["sid"] = grant.Id,
					["preferred_username"] = grant.User.UserName
				};
				if (withNonce && grant.Nonce != null)
				{
					claims["nonce"] = grant.Nonce;
				}
				if (grant.AccessToken != null)
				{
					claims["at_hash"] = HalfHash(grant.AccessToken);
				}
				answer["id_token"] = Sign(claims);
			}
		}

		/// <summary>
		/// The token endpoint: authorization_code (redirect URI and PKCE verifier checked against the
		/// authorize request; a code is used once) and refresh_token.
		/// </summary>
		void Token(HttpListenerContext context, Dictionary<string, string> form)
		{
			var answer = new Dictionary<string, string>();
			string error = null;
			lock (_grants)
			{
				Grant grant;
				switch (Value(form, "grant_type"))
				{
					case "authorization_code":
						var code = Value(form, "code");
						grant = _grants.FirstOrDefault(g => code != null && g.Code == code && g.CodeExpires > DateTime.UtcNow && !g.Revoked);
						if (grant == null || Value(form, "client_id") != ClientId || Value(form, "redirect_uri") != grant.RedirectUri)
						{
							error = "invalid_grant";
						}
						else if (grant.CodeChallenge != null && !Verifies(grant, Value(form, "code_verifier")))
						{
							error = "invalid_grant";
						}
						else
						{
							grant.Code = null;
							IssueTokens(grant, true, grant.Scope.Split(' ').Contains("openid"), true, true, answer);
						}
						break;
					case "refresh_token":
						var refreshToken = Value(form, "refresh_token");
						grant = _grants.FirstOrDefault(g => refreshToken != null && g.RefreshToken == refreshToken && !g.Revoked);
						if (grant == null || Value(form, "client_id") != ClientId)
						{
							error = "invalid_grant";
						}
						else
						{
							IssueTokens(grant, true, grant.Scope.Split(' ').Contains("openid"), true, false, answer);
						}
						break;
					default:
						error = "unsupported_grant_type";
						break;
				}
			}
			if (error != null)
			{
				Json(context, 400, new JObject { ["error"] = error });
				return;
			}
			var json = JObject.FromObject(answer);
			json["expires_in"] = (int)AccessTokenLifetime.TotalSeconds;
			Json(context, 200, json);
		}

		static bool Verifies(Grant grant, string verifier)
		{
			if (string.IsNullOrEmpty(verifier))
			{
				return false;
			}
			if (grant.CodeChallengeMethod == "S256")
			{
				using (var sha = SHA256.Create())
				{
					return Base64Url(sha.ComputeHash(Encoding.ASCII.GetBytes(verifier))) == grant.CodeChallenge;
				}
			}
			return verifier == grant.CodeChallenge;
		}

		void UserInfo(HttpListenerContext context)
		{
			var authorization = context.Request.Headers["Authorization"] ?? "";
			var user = _store.FindUser(authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? AccessTokenUser(authorization.Substring(7).Trim()) : null);
			if (user == null)
			{
				context.Response.AddHeader("WWW-Authenticate", "Bearer error=\"invalid_token\"");
				Json(context, 401, new JObject { ["error"] = "invalid_token" });
				return;
			}
			var employee = _store.FindEmployee(user.EmployeeNumber)?.ActualEmployee;
			Json(context, 200, new JObject
			{
				["sub"] = user.UserName,
				["preferred_username"] = user.UserName,
				["name"] = employee == null ? user.UserName : $"{employee.FirstName} {employee.LastName}"
			});
		}

		/// <summary>
		/// Ends the sign-in named by id_token_hint (its sid; the token must carry this provider's
		/// signature) and goes back to post_logout_redirect_uri, or shows a signed-out page.
		/// </summary>
		void EndSession(HttpListenerContext context, Dictionary<string, string> query)
		{
			var sid = (string)Verified(Value(query, "id_token_hint"))?["sid"];
			lock (_grants)
			{
				foreach (var grant in _grants.Where(g => g.Id == sid))
				{
					grant.Revoked = true;
				}
			}
			var redirectUri = Value(query, "post_logout_redirect_uri");
			if (string.IsNullOrEmpty(redirectUri))
			{
				Page(context, 200, "Signed out", "You are signed out.");
				return;
			}
			var answer = new Dictionary<string, string>();
			if (query.ContainsKey("state"))
			{
				answer["state"] = query["state"];
			}
			Redirect(context, redirectUri, answer, false);
		}

		#region JSON Web Tokens

		string Sign(JObject claims)
		{
			var header = new JObject { ["alg"] = "RS256", ["kid"] = _keyId, ["typ"] = "JWT" };
			var content = Base64Url(Encoding.UTF8.GetBytes(header.ToString(Formatting.None))) + "." + Base64Url(Encoding.UTF8.GetBytes(claims.ToString(Formatting.None)));
			var signature = _key.SignData(Encoding.ASCII.GetBytes(content), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
			return content + "." + Base64Url(signature);
		}

		/// <summary>
		/// The claims of a token this provider signed, else null.
		/// </summary>
		JObject Verified(string token)
		{
			var parts = (token ?? "").Split('.');
			try
			{
				if (parts.Length == 3 && _key.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), FromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
				{
					return JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
				}
			}
			catch (Exception)
			{
				// Not a token of ours.
			}
			return null;
		}

		/// <summary>
		/// at_hash: the left half of the value's SHA-256, base64url.
		/// </summary>
		static string HalfHash(string value)
		{
			using (var sha = SHA256.Create())
			{
				return Base64Url(sha.ComputeHash(Encoding.ASCII.GetBytes(value)).Take(16).ToArray());
			}
		}

		static long Seconds(DateTime utc)
		{
			return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
		}

		static string Base64Url(byte[] bytes)
		{
			return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		}

		static byte[] FromBase64Url(string text)
		{
			text = text.Replace('-', '+').Replace('_', '/');
			return Convert.FromBase64String(text + new string('=', (4 - text.Length % 4) % 4));
		}

		static string NewToken()
		{
			var bytes = new byte[32];
			using (var random = RandomNumberGenerator.Create())
			{
				random.GetBytes(bytes);
			}
			return Base64Url(bytes);
		}

		#endregion

		#region HTTP

		static Dictionary<string, string> Parse(string text)
		{
			var values = new Dictionary<string, string>();
			foreach (var part in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				var equals = part.IndexOf('=');
				values[WebUtility.UrlDecode(equals < 0 ? part : part.Substring(0, equals))] = equals < 0 ? "" : WebUtility.UrlDecode(part.Substring(equals + 1));
			}
			return values;
		}

		static string Value(Dictionary<string, string> values, string key)
		{
			string value;
			return values.TryGetValue(key, out value) && value != "" ? value : null;
		}

		static void Redirect(HttpListenerContext context, string uri, Dictionary<string, string> parameters, bool fragment)
		{
			var encoded = string.Join("&", parameters.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
			var separator = fragment ? "#" : uri.Contains("?") ? "&" : "?";
			context.Response.StatusCode = 302;
			context.Response.AddHeader("Location", encoded == "" ? uri : uri + separator + encoded);
			context.Response.Close();
		}

		static void Json(HttpListenerContext context, int status, JObject json)
		{
			context.Response.AddHeader("Cache-Control", "no-store");
			Write(context, status, "application/json; charset=utf-8", json.ToString(Formatting.None));
		}

		static void Page(HttpListenerContext context, int status, string title, string text)
		{
			Write(context, status, "text/html; charset=utf-8", $"<html><head><title>{title}</title></head><body><p>{WebUtility.HtmlEncode(text)}</p></body></html>");
		}

		static void Write(HttpListenerContext context, int status, string contentType, string text)
		{
			var body = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = status;
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		#endregion
	}
}
