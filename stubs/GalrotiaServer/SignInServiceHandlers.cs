// Stand-in for the Galrotia Mobile server: the operations of its IxroliaIdentityService.svc (the
// sign-in configuration for the app) and PushService.svc (device registration for push messages).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services.Protocols;
using Newtonsoft.Json;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// The operations of IxroliaIdentityService.svc, over the server's OpenIdProvider.
	/// </summary>
	public class IxroliaIdentityServiceHandler
	{
		readonly OpenIdProvider _provider;

		/// <summary>
		/// "authorization_code" (OpenID Connect code flow with PKCE) or "implicit".
		/// </summary>
		public string GrantFlow { get; set; } = "authorization_code";

		public IxroliaIdentityServiceHandler(OpenIdProvider provider)
		{
			_provider = provider;
		}

		/// <summary>
		/// The client configuration as JSON: where the provider is, the client id, the scopes, the
		/// grant flow and extra authorize parameters ("key=value" pairs separated by commas).
		/// </summary>
		public string GetClientConfiguration()
		{
			return JsonConvert.SerializeObject(new Dictionary<string, string>
			{
				["base_url"] = _provider.BaseUrl,
				["client_id"] = OpenIdProvider.ClientId,
				["all_scopes"] = OpenIdProvider.Scopes,
				["oauth2:grant_flow"] = GrantFlow,
				["oauth2:authorize_querystring_parameters"] = "login_hint=" + _provider.SignInUser
			});
		}

		/// <summary>
		/// Revokes the caller's bearer token (with its whole sign-in); false if it carries none we issued.
		/// </summary>
		public void RevokeToken(out bool RevokeTokenResult, out bool RevokeTokenResultSpecified)
		{
			RevokeTokenResult = _provider.Revoke(BearerToken());
			RevokeTokenResultSpecified = true;
		}

		internal static string BearerToken()
		{
			var authorization = SoapDispatcher.CurrentRequest?.Headers["Authorization"] ?? "";
			return authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring("Bearer ".Length).Trim() : null;
		}
	}

	/// <summary>
	/// A device registered for push messages.
	/// </summary>
	public class PushRegistration
	{
		public string Id { get; set; }
		public string UserName { get; set; }
		public string ApplicationId { get; set; }
		public string Platform { get; set; }
		public string Handle { get; set; }
		public string[] Tags { get; set; }
	}

	/// <summary>
	/// The operations of PushService.svc. Registering needs a valid sign-in token.
	/// </summary>
	public class PushServiceHandler
	{
		readonly OpenIdProvider _provider;

		public List<PushRegistration> Registrations { get; } = new List<PushRegistration>();

		public PushServiceHandler(OpenIdProvider provider)
		{
			_provider = provider;
		}

		public void IsPushConfigurationLoaded(out bool IsPushConfigurationLoadedResult, out bool IsPushConfigurationLoadedResultSpecified)
		{
			IsPushConfigurationLoadedResult = true;
			IsPushConfigurationLoadedResultSpecified = true;
		}

		/// <summary>
		/// Updates the registration existingRegistrationId names, or makes a new one; returns its id
		/// ("-1 ..." with the reason when there is no device handle).
		/// </summary>
		public string CreateOrUpdateRegistration(string applicationId, string platform, string handle, string[] tags, string existingRegistrationId)
		{
			var user = _provider.AccessTokenUser(IxroliaIdentityServiceHandler.BearerToken());
			if (user == null)
			{
				throw new SoapException("Authentication failure", SoapException.ClientFaultCode);
			}
			if (string.IsNullOrWhiteSpace(handle))
			{
				return "-1 No device handle given";
			}
			var registration = Registrations.FirstOrDefault(r => r.Id == existingRegistrationId);
			if (registration == null)
			{
				registration = new PushRegistration { Id = Guid.NewGuid().ToString() };
				Registrations.Add(registration);
			}
			registration.UserName = user;
			registration.ApplicationId = applicationId;
			registration.Platform = platform;
			registration.Handle = handle;
			registration.Tags = tags ?? new string[0];
			return registration.Id;
		}
	}
}
