using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net;
using Xamarin.Auth;
using Ixrolia.Xamarin.Utilities;
using Newtonsoft.Json;
using FieldSheet.Droid.IxroliaIdentityService;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Services;
using FieldSheet.Utilities;

namespace FieldSheet.Services.Auth
{
    /// <summary>
    /// Dispatches login state, tokens and logout to either the OidcClient code path or the
    /// Xamarin.Auth implicit path according to OAuth2GrantFlow.
    /// </summary>
    public static class IxroliaIdentityProvider
    {
        public readonly static float MinimumGalrotiaMobileVersionNumber = 2018.3f;

        public const string AuthenticatedRedirectUriDataSchemeString = "fieldsheet-auth";
        public const string AuthenticatedRedirectUriString = AuthenticatedRedirectUriDataSchemeString + "://localhost";


        /// <summary>
        /// Uses OAuth2GrantFlow to dispatch to IsLoginAttemptInProgress calls for either/both of the OidcClientService (AuthorizationCode) 
        /// and/or the AuthenticationState/OAuth2Authenticator (ImplicitFlow)
        /// </summary>
        /// <returns></returns>
        public static bool IsLoginAttemptInProgress()
        {
            bool returnValue = false;
            switch (OAuth2GrantFlow)
            {
                case OAuth2GrantFlowEnum.AuthorizationCode:
                    {
                        returnValue = OidcClientService.IsLoginAttemptInProgress;
                        break;
                    }
                case OAuth2GrantFlowEnum.Implicit:
                    {
                        returnValue = AuthenticationState.IxroliaIDLoginAttemptInProgress;
                        break;
                    }
            }
            return returnValue;
        }

        /// <summary>
        /// Uses OAuth2GrantFlow to dispatch to CancelLoginAttempt calls for either/both of the OidcClientService (AuthorizationCode) 
        /// and/or the AuthenticationState/OAuth2Authenticator (ImplicitFlow)
        /// </summary>
        public static void CancelLoginAttempt()
        {
            switch (OAuth2GrantFlow)
            {
                case OAuth2GrantFlowEnum.AuthorizationCode:
                    {
                        OidcClientService.CancelLoginAttempt();
                        break;
                    }
                case OAuth2GrantFlowEnum.Implicit:
                    {
                        AuthenticationState.IxroliaIDLoginAttemptInProgress = false;
                        break;
                    }
            }
        }
    
        /// <summary>
        /// Uses OAuth2GrantFlow to dispatch to getting the Access Token calls for either/both of the OidcClientService (AuthorizationCode) 
        /// and/or the IxroliaIDAccount (ImplicitFlow)
        /// </summary>
        /// <returns></returns>
        public static string GetAccessToken()
        {
            string accessToken = string.Empty;

            switch (OAuth2GrantFlow)
            {
                case OAuth2GrantFlowEnum.AuthorizationCode:
                    {
                        accessToken = OidcClientService.AccessToken;
                        break;
                    }
                case OAuth2GrantFlowEnum.Implicit:
                    {
                        // Indexing throws if no account is set or it has no access token.
                        accessToken = IxroliaIdAccount.Properties["access_token"];
                        break;
                    }
            }
            return accessToken;
        }

        public enum OAuth2GrantFlowEnum
        {
            AuthorizationCode = 0,
            Implicit = 1,
            /// <summary>
            /// OidcClientService's code flow with an id_token, as the login page names it.
            /// </summary>
            Hybrid = AuthorizationCode
        }
        /// <summary>
        /// Defaults to Implicit until RetrieveConfig has set a flow from the server configuration.
        /// </summary>
        public static OAuth2GrantFlowEnum OAuth2GrantFlow { get; set; } = OAuth2GrantFlowEnum.Implicit;


        private static DateTime _lastLoginAttemptDateTime = DateTime.MinValue;
        
        /// <summary>
        /// Uses OAuth2GrantFlow to dispatch to the token lifetime check of the OidcClientService (AuthorizationCode) 
        /// and its IsTokenLifetimePassedOrInvalid() 
        /// and/or the IxroliaIDAccount (ImplicitFlow) and check that its lifetime has passed
        /// </summary>
        /// <param name="minimumSecondsUntilExpiration"></param>
        /// <returns></returns>
        public static async Task<bool> IsTokenLifetimePassed(double minimumSecondsUntilExpiration = 60.0)
        {
            double tokenLifeTimeSeconds = double.MinValue;
            string accessToken = null;

            switch (OAuth2GrantFlow)
            {
                case OAuth2GrantFlowEnum.AuthorizationCode:
                    {
                        return await OidcClientService.IsTokenLifetimePassedOrInvalid(minimumSecondsUntilExpiration);
                    }
                case OAuth2GrantFlowEnum.Implicit:
                    {
                        if (_ixroliaIdAccount == null)
                        {
                            return true;
                        }
                        if (!_ixroliaIdAccount.Properties.TryGetValue("access_token", out accessToken))
                        {
                            return true;
                        }
                        // Throws if expires_in is missing or not numeric; the account setter only
                        // requires the key when an access token is present.
                        tokenLifeTimeSeconds = double.Parse(_ixroliaIdAccount.Properties["expires_in"]);
                        WriteDiagnosticMessage($"IsTokenLifetimePassed(): lastLogin = {_lastLoginAttemptDateTime}, Window seconds = {minimumSecondsUntilExpiration}, token lifetime = {tokenLifeTimeSeconds}, seconds left = {DateTime.Now.AddSeconds(minimumSecondsUntilExpiration) - _lastLoginAttemptDateTime.AddSeconds(tokenLifeTimeSeconds)}");
                        // With expires_in 3600 and a 60-second window, a token first seen at
                        // 09:00:00 counts as passed after 09:59:00.
                        if (DateTime.Now.AddSeconds(minimumSecondsUntilExpiration) > _lastLoginAttemptDateTime.AddSeconds(tokenLifeTimeSeconds))
                        {
                            return true;
                        }

                        return false;
                    }
            }

            // An unrecognised flow is treated as expired.
            return true;
        }

        public static bool IsInitialized { get; set; } = false;

        private static Dictionary<string, object> _configDictionary = null;
        private static Dictionary<string, object> _discoveryDictionary = null;

        /// <summary>
        /// Returns null or empty on success; the refresh token is loaded from secure storage for
        /// the code flow regardless of the chosen flow.
        /// </summary>
        public static async Task<string> Initialize()
        {
            IsInitialized = false;

            string errorMessage = null;
            try
            {
                // This retrieves OAuth2GrantFlow
                await RetrieveConfig();
            }
            catch (Exception ex)
            {
                errorMessage = "Error retrieving app configuration from server" + "\n" + ex.FormatExceptionTree();
                return errorMessage;
            }

            // Discovery is only fetched for the implicit flow, because OidcClient does its own
            // discovery.
            if (OAuth2GrantFlow == OAuth2GrantFlowEnum.Implicit && _configDictionary != null)
            {
                // This retrieves endpoint urls
                errorMessage = await RetrieveDiscovery();
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    return errorMessage;
                }
            }

            try
            {
                // Attempt to grab the refresh token from secure storage
                string result = await Xamarin.Essentials.SecureStorage.GetAsync(FieldSheetSettingsKeys.OAuth2RefreshTokenKey);
                if (!string.IsNullOrWhiteSpace(result))
                {
                    OidcClientService.RefreshToken = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(result);
                }
            }
            // Mono static analyzer suggests checking for all 5 platform-specific exceptions
            // e.g. for iOS throws KeychainAccessDeniedException, KeychainException, LockedException, UserCancelledException
            catch (Exception ex)
            {
                OidcClientService.RefreshToken = string.Empty;
                WriteDiagnosticMessage($"Initialize(): Unable to read in refresh token from secure storage. Ignoring. Exception: {ex.ToString()}");
            }



            IsInitialized = true;

            return errorMessage;
        }

        public static Dictionary<string, object> ConfigDictionary
        {
            get
            {
                return _configDictionary;
            }
        }

        /// <summary>
        /// The identity service address is the configured web service URL with its last path
        /// segment replaced by IxroliaIdentityService.svc.
        /// </summary>
        private static Task<Object> RetrieveConfig() 
        { 
            string galrotiaMobileWebServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
            if (string.IsNullOrWhiteSpace(galrotiaMobileWebServiceUrl))
            {
                throw new Exception("Url must be known before getting client configuration from Ixrolia Identity service.");
            }

            IxroliaIdentityService proxy = new IxroliaIdentityService();
            proxy.Url = galrotiaMobileWebServiceUrl.Substring(0, galrotiaMobileWebServiceUrl.LastIndexOf("/")) + "/IxroliaIdentityService.svc";
            TaskCompletionSource<Object> tcs = new TaskCompletionSource<Object>();
            
            proxy.GetClientConfigurationCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    _configDictionary = null;
                    tcs.TrySetException(e.Error);
                    return;
                }

                _configDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(e.Result);

                // A missing entry or "implicit" both end up as AuthorizationCode, so the Implicit
                // branches are reached only when OAuth2GrantFlow is set elsewhere.
                if (!_configDictionary.ContainsKey("oauth2:grant_flow") || ((string)_configDictionary["oauth2:grant_flow"]).ToLower() is "implicit")
                {
                    // Old server, or default
                    OAuth2GrantFlow = OAuth2GrantFlowEnum.AuthorizationCode;
                }
                else if (((string)_configDictionary["oauth2:grant_flow"]).ToLower() is "authorization_code")
                {
                    // New server, new environment.
                    OAuth2GrantFlow = OAuth2GrantFlowEnum.AuthorizationCode;
                }
                else
                {
                    string error = $"oauth2:grant_flow config entry has unknown value: \"{_configDictionary["oauth2:grant_flow"]}\". Supported values are \"implicit\" and \"authorization_code\"";
                    // The task already faulted here, so the following TrySetResult has no effect.
                    tcs.TrySetException(new Exception(error));
                }

                tcs.TrySetResult(new object());
            };
            proxy.GetClientConfigurationAsync();
            return tcs.Task;
        }

        public static Dictionary<string, object> DiscoveryDictionary
        {
            get
            {
                return _discoveryDictionary;
            }
        }

        private static async Task<string> RetrieveDiscovery()
        {

            string errorMessage = null;
            _discoveryDictionary = new Dictionary<string, object>();

            // Throws if the configuration has no base_url entry.
            string userEnteredBaseUrl = (string)ConfigDictionary["base_url"];
            Uri uri;
            try
            {
                uri = new Uri(userEnteredBaseUrl);
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage($"{nameof(RetrieveDiscovery)}(): Exception: \n" + ex.FormatExceptionTree());
                errorMessage = "Error parsing Base URL. \n" + ex.FormatExceptionTree();
                return errorMessage;
            }

            // AbsoluteUri adds a trailing slash to a bare host, but a base URL with a path and no
            // trailing slash is joined without one.
            string discoveryEndpoint = uri.AbsoluteUri + ".well-known/openid-configuration";

            HttpRequestMessage request = null;
            HttpClient client = null;
            HttpResponseMessage response = null;
            HttpContent content = null;
            try
            {
                request = new HttpRequestMessage(HttpMethod.Get, new Uri(discoveryEndpoint));
                client = new HttpClient();
                response = await client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    content = response.Content;
                    string responseString = await content.ReadAsStringAsync();

                    _discoveryDictionary = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseString);
                }
                else
                {
                    WriteDiagnosticMessage("GetDiscovery(): response NOT OK");

                    errorMessage = "Error retrieving IxroliaID endpoint. Http status = " + response.StatusCode.ToString();

                }
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage("GetDiscovery(): Exception: \n" + ex.FormatExceptionTree());
                errorMessage = "Error retrieving IxroliaID endpoint. \n" + ex.FormatExceptionTree();

            }
            finally
            {
                if (request != null)
                {
                    request.Dispose();
                }
                if (client != null)
                {
                    client.Dispose();
                }
                if (response != null)
                {
                    response.Dispose();
                }
                if (content != null)
                {
                    content.Dispose();
                }
            }
            return errorMessage;
        }


        /// <summary>
        /// Uses OAuth2GrantFlow to dispatch to the OidcClient.Logout (AuthorizationCode) 
        /// and ImplicitFlowLogout() (ImplicitFlow)
        /// </summary>
        /// <returns></returns>
        public static async Task<string> Logout()
        {
            string errorMessage = "";

            switch (OAuth2GrantFlow)
            {
                case OAuth2GrantFlowEnum.AuthorizationCode:
                    {
                        WriteDiagnosticMessage($"{nameof(Logout)}(): calling OidcClientService.{nameof(OidcClientService.Logout)}()");

                        // Do a server logout if we can
                        errorMessage = await OidcClientService.Logout();
                        break;
                    }
                case OAuth2GrantFlowEnum.Implicit:
                    {
                        errorMessage = await ImplicitFlowLogout();
                        break;
                    }
            }
            return errorMessage;
        }

        private static Account _ixroliaIdAccount = null;

        /// <summary>
        /// The setter restarts the lifetime clock only when the access token actually changes, so
        /// reassigning the same account keeps the original start time.
        /// </summary>
        public static Account IxroliaIdAccount
        {
            get
            {
                return _ixroliaIdAccount;
            }
            set
            {
                if (value == null)
                {
                    _lastLoginAttemptDateTime = DateTime.MinValue;
                    _ixroliaIdAccount = null;
                }
                else
                {
                    if (_ixroliaIdAccount == null)
                    {
                        _ixroliaIdAccount = new Account();
                    }
                    if (!_ixroliaIdAccount.Properties.TryGetValue("access_token", out var accessToken))
                    {
                        accessToken = string.Empty;
                    }
                    if (!value.Properties.TryGetValue("access_token", out var valueAccessToken))
                    {
                        valueAccessToken = string.Empty;
                    }
                    else if (!value.Properties.TryGetValue("expires_in", out var valueLifeTime))
                    {
                        // An access token without expires_in is refused, because the lifetime
                        // check parses that value.
                        throw new Exception("IxroliaID access token received but no \"expires_in\" value is present");
                    }

                    if (accessToken != valueAccessToken)
                    {
                        _lastLoginAttemptDateTime = DateTime.Now;
                    }
                    _ixroliaIdAccount = value;
                }
            }

        }
        /// <summary>
        /// Proxy subclass that adds authorization headers to each request when the configured
        /// server version is 2018.3 or later.
        /// </summary>
        [WebServiceBinding(Name = "BasicHttpBinding_IService1", Namespace = "http://tempuri.org")]
        public class IxroliaIdentityServiceExt : IxroliaIdentityService
        {
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest request = base.GetWebRequest(uri);

                // Versions 2018.3+ needed to support authorization headers. Older No-op.
                if (FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= MinimumGalrotiaMobileVersionNumber)
                {
                    // This adds any relevant OAuth2/OIDC bearer tokens and Auth key headers to Host Mobile and other download calls
                    request.AddAuthorizationHeader();
                }

                return request;
            }
        }


        /// <summary>
        /// This code revokes the reference token (not currently used).
        /// </summary>
        /// <returns></returns>
        public static Task<bool> RevokeReferenceToken()
        {
            string galrotiaMobileWebServiceUrl = FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey);
            if (string.IsNullOrWhiteSpace(galrotiaMobileWebServiceUrl))
            {
                throw new Exception("Url must be known before logging out from Ixrolia Identity service.");
            }

            IxroliaIdentityServiceExt proxy = new IxroliaIdentityServiceExt();
            proxy.Url = galrotiaMobileWebServiceUrl.Substring(0, galrotiaMobileWebServiceUrl.LastIndexOf("/")) + "/IxroliaIdentityService.svc";

            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

            proxy.RevokeTokenCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    tcs.TrySetException(e.Error);
                    return;
                }
                tcs.TrySetResult(e.RevokeTokenResult);
            };
            proxy.RevokeTokenAsync();
            return tcs.Task;
        }
        /// <summary>
        /// Returns the end-session URL with the ID token as hint, or an empty string with a reason
        /// in strErrorMessage.
        /// </summary>
        public static string GetImplicitFlowLogoutUrl(out string strErrorMessage)
        {
            strErrorMessage = string.Empty;

            if (IxroliaIdAccount == null) 
            { 
                strErrorMessage = "Not logged in."; 
                return string.Empty; 
            }

            if (!IxroliaIdAccount.Properties.TryGetValue("id_token", out var strIdToken))
            {
                strErrorMessage = "Not logged in. (Support details: No identity token)"; 
                return string.Empty;
            }


            string logoutParameters = "?id_token_hint=" + WebUtility.UrlEncode(strIdToken);

            // DiscoveryDictionary is null unless Initialize ran discovery, in which case this line
            // throws.
            if (!DiscoveryDictionary.TryGetValue("end_session_endpoint", out var endSessionEndpoint))
            {
                strErrorMessage = "end_session_endpoint unknown";
                return string.Empty;
            }
            else
            {
                return (string)endSessionEndpoint + logoutParameters;
            }
        }

        /// <summary>
        /// This code revokes the reference token (not currently used) first. Then it gets an Implicit Flow browser to do the logout to delete the stuff that authenticates the web app.
        /// </summary>
        /// <returns></returns>
        public static async Task<string> ImplicitFlowLogout()
        {
            string strErrorMessage = string.Empty;

            WriteDiagnosticMessage($"{nameof(ImplicitFlowLogout)}(): enter");

            // A failed revoke is only logged so the browser logout and local sign-out still
            // happen.
            try
            {
                WriteDiagnosticMessage($"{nameof(ImplicitFlowLogout)}(): calling {nameof(IxroliaIdentityProvider)}.{nameof(RevokeReferenceToken)}()");
                await RevokeReferenceToken();

            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage($"{nameof(ImplicitFlowLogout)}(): revoke reference token failed with exception: {ex.ToString()}");
            }

            string logoutUrl = GetImplicitFlowLogoutUrl(out strErrorMessage);

            if (!string.IsNullOrEmpty(logoutUrl))
            {
                WriteDiagnosticMessage($"{nameof(ImplicitFlowLogout)}(): firing up browser to do the logout");

                DependencyService.Get<ILogoutWebPage>().StartNativeBrowser(logoutUrl);
            }

            // The account is cleared even if no logout URL could be built, so the user is always
            // signed out locally.
            IxroliaIdAccount = null;
            WriteDiagnosticMessage($"{nameof(ImplicitFlowLogout)}(): leaving");

            return strErrorMessage;
        }


        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(IxroliaIdentityProvider)}: {message}");
        }
    }
}
