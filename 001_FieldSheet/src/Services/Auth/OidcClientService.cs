/*
 * Runs the OpenID Connect authorization code flow through IdentityModel's OidcClient and keeps the
 * resulting tokens in static properties. Initialize must create the client before the other calls
 * can work. Login then reuses valid tokens, refreshes expired ones through RefreshTokensIfNeeded,
 * or opens the browser for a new sign-in. A single static CancellationTokenSource marks the
 * running login, so a new Login or a CancelLoginAttempt cancels the previous one. The refresh
 * token is also saved, JSON-serialized, to secure storage on login and blanked on logout, and
 * IxroliaIdentityProvider reads it back at startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.Results;
using Xamarin.Auth;
using Xamarin.Forms;
using System.Net.Http;
using Ixrolia.Xamarin.Utilities;
using System.Web.Services.Description;
using FieldSheet.Utilities;
using Xamarin.Essentials;

namespace FieldSheet.Services.Auth
{
    public static class OidcClientService
    {

        /// <summary>
        /// Performs one-time initialization of the OidcClient instance
        /// </summary>
        /// <param name="baseUrl"></param>
        /// <param name="clientId"></param>
        public static string Initialize(string baseUrl, string clientId)
        {
            // The platform supplies the browser through Xamarin.Forms' DependencyService.
            IBrowser browser = DependencyService.Get<IBrowser>();

            var options = new OidcClientOptions
            {
                Authority = baseUrl,
                ClientId = clientId,
                Scope = "openid email profile offline_access",
                RedirectUri = "com.renvanor.fieldsheet://authorizedCallback",
                PostLogoutRedirectUri = "com.renvanor.fieldsheet://loggedOutCallback",
                Browser = browser,
                Flow = OidcClientOptions.AuthenticationFlow.AuthorizationCode,
                ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
            };
            // The discovery document's registration_endpoint is left out of OidcClient's endpoint
            // checks, so a value failing those checks does not reject discovery.
            options.Policy.Discovery.EndpointValidationExcludeList = new List<string>() { "registration_endpoint" };

            OidcClient = null;
            try
            {
                OidcClient = new OidcClient(options);
            }
            catch (Exception ex)
            {
                // On failure, the exception message is returned and OidcClient stays null, which
                // later calls read as not logged in. Success returns an empty string.
                OidcClient = null;
                return ex.Message;
            }

            return string.Empty;
        }

        /// <summary>
        /// Source of the login now running, or null when none is. Login, CancelLoginAttempt and
        /// IsLoginAttemptInProgress all share it.
        /// </summary>
        private static CancellationTokenSource LoginCancellationTokenSource = null;
        /// <summary>
        /// This function kicks off the login process
        /// </summary>
        /// <returns></returns>
        public static async Task<string> Login(string strQueryStringParameters)
        {
            // The ticks only tag this call's log lines, so overlapping attempts can be told apart.
            long loginInvocationId = DateTime.Now.Ticks;

            // Check for valid tokens
            if (!await IsTokenLifetimePassedOrInvalid())
            {
                // Current or freshly refreshed tokens are still valid, so no browser sign-in is
                // needed.
                return string.Empty;
            }

            // Always start with fresh tokens
            ResetTokens();

            // Set up login request parameters
            LoginRequest loginRequest = null;
            // Parameters arrive as key=value pairs separated by commas. Pairs with a blank key or
            // a blank value are skipped, and a repeated key throws from Dictionary.Add.
            if (!string.IsNullOrWhiteSpace(strQueryStringParameters))
            {
                Dictionary<string, string> dictLoginParameters = new Dictionary<string, string>();
                string[] parameters = strQueryStringParameters.Split(new[] { "," }, StringSplitOptions.None);
                foreach (string strOneParameter in parameters)
                {
                    string key = strOneParameter.Split(new[] { "=" }, StringSplitOptions.None)[0];
                    if (!string.IsNullOrWhiteSpace(key))
                    {
                        string value = strOneParameter.Split(new[] { "=" }, StringSplitOptions.None)[1];
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            dictLoginParameters.Add(key, value);
                        }
                    }
                }

                loginRequest = new LoginRequest()
                {
                    FrontChannelExtraParameters = dictLoginParameters
                };
            }
            // The forced prompt is used up here, so only the next login after the flag is set
            // shows the login page again.
            if (FieldSheetApp.ForceLoginPrompt == true)
            {
                FieldSheetApp.ForceLoginPrompt = false;
                if (loginRequest == null)
                {
                    loginRequest = new LoginRequest();
                }
                loginRequest.FrontChannelExtraParameters.Add("prompt", "login");

            }


            WriteDiagnosticMessage($"Login() {loginInvocationId}: attempting to cancel any previous login Task");
            // Cancels and disposes the previous attempt's source before a new one is created, so
            // only one login is tracked at a time.
            CancelLoginAttempt();

            // Run OidcClient LoginAsync
            LoginResult loginResult = null;
            CancellationTokenSource thisAttemptSource = null;
            try
            {
                WriteDiagnosticMessage($"Login() {loginInvocationId}: Running OidcClient.LoginAsync()");
                LoginCancellationTokenSource = new CancellationTokenSource();
                // Kept locally so the catch below can tell whether the shared source still belongs
                // to this attempt.
                thisAttemptSource = LoginCancellationTokenSource;

                loginResult = await OidcClient.LoginAsync(loginRequest, LoginCancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage($"Login() {loginInvocationId}: OidcClient.LoginAsync() threw {ex.FormatExceptionTree()}");
                FieldSheetApp.IsLoggedIn = false;
                // When a newer Login cancelled this one, the shared source already belongs to the
                // newer attempt and is left alone.
                if (LoginCancellationTokenSource != null && LoginCancellationTokenSource == thisAttemptSource)
                {
                    LoginCancellationTokenSource.Dispose();
                    LoginCancellationTokenSource = null;
                }

                // Cancellation is rethrown so callers can tell a superseded attempt from a failed
                // one; other exceptions come back as message text.
                if (ExceptionUtilities.Contains(typeof(TaskCanceledException), ex) || ExceptionUtilities.Contains(typeof(OperationCanceledException), ex))
                {
                    throw new TaskCanceledException("Previous login attempt cancelled");
                }

                return ex.Message;
            }
            finally
            {
                if (loginResult != null)
                {
                    WriteDiagnosticMessage($"Login() {loginInvocationId}: OidcClient.LoginAsync() completed {(loginResult.IsError ? "unsuccessfully" : "successfully")}");
                }
            }
            // A result that the provider reported as an error clears the in-progress state and
            // returns its error text.
            if (loginResult.IsError)
            {
                FieldSheetApp.IsLoggedIn = false;
                if (LoginCancellationTokenSource != null)
                {
                    LoginCancellationTokenSource.Dispose();
                    LoginCancellationTokenSource = null;
                }
                return loginResult.Error;
            }

            AccessToken = loginResult.AccessToken;
            RefreshToken = loginResult.RefreshToken;
            IdentityToken = loginResult.IdentityToken;
            AccessTokenExpiration = loginResult.AccessTokenExpiration;

            // Persist the refresh token to secure storage
            if (!string.IsNullOrEmpty(RefreshToken))
            {
                try
                {
                    // Stored as a JSON string and written synchronously;
                    // IxroliaIdentityProvider.Initialize deserializes it at startup. A failure
                    // here only loses the saved token.
                    SecureStorage.SetAsync(FieldSheetSettingsKeys.OAuth2RefreshTokenKey, Newtonsoft.Json.JsonConvert.SerializeObject(RefreshToken)).Wait();
                }
                catch (Exception ex)
                {
                    WriteDiagnosticMessage($"Login(): Unable to persist refresh token to secure storage. Ignoring. Exception: {ex.ToString()}");
                }
            }

            // Clearing the source makes IsLoginAttemptInProgress false again.
            if (LoginCancellationTokenSource != null)
            {
                LoginCancellationTokenSource.Dispose();
                LoginCancellationTokenSource = null;
            }

            return string.Empty;
        }

        public static void CancelLoginAttempt()
        {
            if (LoginCancellationTokenSource != null)
            {
                LoginCancellationTokenSource.Cancel();
                LoginCancellationTokenSource.Dispose();
                LoginCancellationTokenSource = null;
            }
        }

        /// <summary>
        /// True from the start of LoginAsync until it completes, fails or is cancelled.
        /// </summary>
        public static bool IsLoginAttemptInProgress
        { 
            get
            {
                return LoginCancellationTokenSource != null;
            }
        }
        /// <summary>
        /// Determines if a previous login instance is still running (if we haven't already passed the lifetime of said session) 
        /// or if the tokens we have in memory are still valid.
        /// </summary>
        /// <param name="minimumSecondsUntilExpiration"></param>
        /// <returns></returns>
        public static async Task<bool> IsTokenLifetimePassedOrInvalid(double minimumSecondsUntilExpiration = 60)
        {
            // Refreshing first means an expired token with a usable refresh token counts as valid
            // once it is renewed; a refresh error counts as expired.
            string refreshErrorMessage = await RefreshTokensIfNeeded((int)minimumSecondsUntilExpiration);

            if (!string.IsNullOrEmpty(refreshErrorMessage))
            {
                return true;
            }

            // All we really know is whether our expiration date has passed
            WriteDiagnosticMessage($"IsTokenLifetimePassed(): token expires = {((AccessTokenExpiration == DateTime.MinValue) ? "N/A" : AccessTokenExpiration.ToString())}, Window seconds = {minimumSecondsUntilExpiration}");
            // Example: with a 60-second window at 10:00:00, a token expiring at 10:00:30 counts as
            // passed, while one expiring at 10:02:00 does not. A fractional window is truncated,
            // so 60.9 acts as 60.
            if (string.IsNullOrEmpty(AccessToken) || AccessTokenExpiration <= DateTime.Now.Add(new TimeSpan(0, 0, (int)minimumSecondsUntilExpiration)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function kicks off the logout process. Right now there is nothing interesting to get from the logout process.
        /// </summary>
        /// <returns></returns>
        public static async Task<string> Logout()
        {
            string strErrorMessage = string.Empty;

            // Reset any persisted versions of tokens
            try
            {
                // The persisted refresh token is blanked first, so the next startup loads none
                // even if the server logout fails.
                SecureStorage.SetAsync(FieldSheetSettingsKeys.OAuth2RefreshTokenKey, Newtonsoft.Json.JsonConvert.SerializeObject(string.Empty)).Wait();
            }
            catch (Exception ex)
            {
                WriteDiagnosticMessage($"Logout(): Unable to reset refresh token in secure storage. Ignoring. Exception: {ex.ToString()}");
            }

            // Do a server logout if we can
            try
            {
                // The id token hint identifies the session to end. It is still set here because
                // ResetTokens runs only afterward.
                LogoutRequest logoutRequest = new LogoutRequest()
                 {
                     IdTokenHint = IdentityToken
                 };
                LogoutResult result = await OidcClient.LogoutAsync(logoutRequest);

                if (result.IsError)
                {
                    strErrorMessage = result.Error;
                }
            }
            catch (Exception ex)
            {
                strErrorMessage = ex.Message;
            }


            // Reset values
            ResetTokens();

            // Empty on success, otherwise the server's or the exception's error text. Local tokens
            // are cleared either way.
            return strErrorMessage;
        }

        /// <summary>
        /// Returns every token field to its logged-out value, which makes the lifetime checks
        /// report expired.
        /// </summary>
        private static void ResetTokens()
        {
            AccessToken = "";
            AccessTokenExpiration = DateTime.MinValue;
            RefreshToken = "";
            IdentityToken = "";
        }

        /// <summary>
        /// Checks if the tokens are still valid and usable. If they are fresh, then the current tokens are used. 
        /// If not, then an attempt is made to refresh them. The result is 1) if there is an error, the tokens
        /// are cleared out and are ready to do a clean login, or 2) there are fresh tokens available.
        /// </summary>
        /// <returns></returns>
        public static async Task<string> RefreshTokensIfNeeded(int minimumSecondsUntilExpiration = 60)
        {
            // Without a client nothing can be refreshed, and the non-empty result makes
            // IsTokenLifetimePassedOrInvalid report expired.
            if (OidcClient == null)
            {
                return "Not logged in yet";
            }

            // Uses the same window test as IsTokenLifetimePassedOrInvalid, so tokens near expiry
            // are renewed before they lapse.
            if ((string.IsNullOrEmpty(AccessToken)) || (AccessTokenExpiration <= DateTime.Now.Add(new TimeSpan(0, 0, minimumSecondsUntilExpiration))))
            {
                // token is expired. Try to refresh it
                if (!string.IsNullOrEmpty(RefreshToken))
                {
                    RefreshTokenResult refreshTokenResult = null;
                    try
                    {
                        refreshTokenResult = await OidcClient.RefreshTokenAsync(RefreshToken);
                    }
                    catch (Exception ex)
                    {
                        // Any failure clears all tokens so the next Login starts clean.
                        ResetTokens();
                        return ex.Message;
                    }

                    if (refreshTokenResult.IsError)
                    {
                        ResetTokens();
                        return refreshTokenResult.Error;
                    }
                    else
                    {
                        // Refresh is successful
                        AccessToken = refreshTokenResult.AccessToken;
                        AccessTokenExpiration = refreshTokenResult.AccessTokenExpiration;
                        // A refresh replaces all four values together, including the refresh token
                        // itself.
                        RefreshToken = refreshTokenResult.RefreshToken;
                        IdentityToken = refreshTokenResult.IdentityToken;
                    }
                }

            }
            // Also returned when the token is expired but no refresh token exists; the caller's
            // own expiry check then reports the token as expired.
            return string.Empty;
        }

        /// <summary>
        /// Created by Initialize; it is null until then or after a failed Initialize.
        /// </summary>
        public static OidcClient OidcClient { get; set; } = null;

        public static string AccessToken { get; set; }
        /// <summary>
        /// MinValue means no token, and it always compares as expired.
        /// </summary>
        public static DateTime AccessTokenExpiration { get; set; } = DateTime.MinValue;
        public static string RefreshToken { get; set; }

        public static string IdentityToken { get; set; }

        /// <summary>
        /// Prefixes messages with the class name in the shared diagnostic log.
        /// </summary>
        private static void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(OidcClientService)}: {message}");
        }
    }
}
