// Stand-in for Xamarin.Auth's Authenticator, OAuth2Authenticator, Account and the Android custom tabs
// settings (package not served). The OAuth2 implicit grant: the authorize URL is opened in the
// device's browser, and the load of the redirect URL (OnPageLoading) completes the sign-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public class Account
    {
        public Account()
        {
        }

        internal Account(string username, IDictionary<string, string> properties)
        {
            Username = username;
            Properties = new Dictionary<string, string>(properties);
        }

        public string Username { get; set; }

        /// <summary>
        /// What the sign-in returned, such as "access_token", "expires_in" and "id_token".
        /// </summary>
        public Dictionary<string, string> Properties { get; private set; } = new Dictionary<string, string>();
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account)
        {
            Account = account;
        }

        /// <summary>
        /// False when the user gave up.
        /// </summary>
        public bool IsAuthenticated => Account != null;

        public Account Account { get; private set; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public abstract class Authenticator
    {
        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;
        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        /// <summary>
        /// The page the sign-in starts at.
        /// </summary>
        public abstract Task<Uri> GetInitialUrlAsync();

        public void OnSucceeded(Account account)
        {
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        public void OnError(string message)
        {
            Error?.Invoke(this, new AuthenticatorErrorEventArgs(message));
        }
    }

    public class OAuth2Authenticator : Authenticator
    {
        private readonly string _clientId;
        private readonly string _scope;
        private readonly Uri _authorizeUrl;
        private readonly Uri _redirectUrl;
        private readonly GetUsernameAsyncFunc _getUsernameAsync;
        private string _requestState;

        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
        {
            _clientId = clientId;
            _scope = scope;
            _authorizeUrl = authorizeUrl;
            _redirectUrl = redirectUrl;
            _getUsernameAsync = getUsernameAsync;
        }

        /// <summary>
        /// The authorize URL asking for a token (response_type=token) for the client, scope and
        /// redirect, with a new state, plus what OnCreatingInitialUrl adds. Values go into the
        /// query as they stand in the dictionary, so they are URL-encoded when put there.
        /// </summary>
        public override Task<Uri> GetInitialUrlAsync()
        {
            _requestState = Guid.NewGuid().ToString("N");
            var query = new Dictionary<string, string>
            {
                { "client_id", WebUtility.UrlEncode(_clientId) },
                { "redirect_uri", WebUtility.UrlEncode(_redirectUrl.OriginalString) },
                { "response_type", "token" },
                { "scope", WebUtility.UrlEncode(_scope) },
                { "state", _requestState }
            };
            OnCreatingInitialUrl(query);
            string separator = string.IsNullOrEmpty(_authorizeUrl.Query) ? "?" : "&";
            return Task.FromResult(new Uri(_authorizeUrl.AbsoluteUri + separator + string.Join("&", query.Select(p => p.Key + "=" + p.Value))));
        }

        protected virtual void OnCreatingInitialUrl(IDictionary<string, string> query)
        {
        }

        /// <summary>
        /// The browser is about to load the URL. Loading the redirect URL ends the sign-in: an
        /// "error" in its query or fragment raises Error, as does a state other than the one sent;
        /// an "access_token" completes with an account holding every parameter.
        /// </summary>
        public void OnPageLoading(Uri url)
        {
            if (Uri.Compare(url, _redirectUrl, UriComponents.SchemeAndServer | UriComponents.Path, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return;
            }

            var parameters = new Dictionary<string, string>();
            foreach (string part in (url.Query.TrimStart('?') + "&" + url.Fragment.TrimStart('#')).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = part.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? part : part.Substring(0, equals));
                parameters[key] = equals < 0 ? "" : WebUtility.UrlDecode(part.Substring(equals + 1));
            }

            if (parameters.TryGetValue("error", out string error))
            {
                OnError(parameters.TryGetValue("error_description", out string description) ? description : error);
            }
            else if (!parameters.TryGetValue("state", out string state) || state != _requestState)
            {
                OnError("The sign-in answer does not carry the state of the request.");
            }
            else if (!parameters.ContainsKey("access_token"))
            {
                OnError("The sign-in answer holds no access_token.");
            }
            else
            {
                Succeed(parameters);
            }
        }

        private async void Succeed(Dictionary<string, string> parameters)
        {
            string username = _getUsernameAsync == null ? "" : await _getUsernameAsync(parameters);
            OnSucceeded(new Account(username, parameters));
        }
    }

    /// <summary>
    /// Look of the Android browser tab the sign-in opens in; there is no such tab here.
    /// </summary>
    public static class CustomTabsConfiguration
    {
        public static string CustomTabsClosingMessage { get; set; }
        public static bool IsActionBarToolbarIconUsed { get; set; }
        public static bool IsActionButtonUsed { get; set; }
        public static bool IsDefaultShareMenuItemUsed { get; set; }
        public static bool IsShowTitleUsed { get; set; }

        /// <summary>
        /// The host's toolbar colour (an Android.Graphics.Color on the device).
        /// </summary>
        public static object ToolbarColor { get; set; }
    }
}
