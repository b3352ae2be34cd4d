/*
 * Extends Xamarin.Auth's OAuth2 authenticator to add OpenID and login-page parameters to the
 * authorization request. The constructor stores three extra settings, and OnCreatingInitialUrl
 * applies them to the query the base class builds before the login URL is formed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using IdentityModel.OidcClient;
using Xamarin.Auth;
using Xamarin.Forms;

namespace FieldSheet.Services.Auth
{
    public class OAuth2Authenticator : Xamarin.Auth.OAuth2Authenticator
    {
        public OAuth2Authenticator(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl, bool forcePrompt, bool requestIDToken, string strQueryStringParameters, GetUsernameAsyncFunc getUsernameAsync = null, bool isUsingNativeUI = false)
            : base(clientId, scope, authorizeUrl, redirectUrl,getUsernameAsync, isUsingNativeUI) {
                ForcePrompt = forcePrompt;
                RequestIDToken = requestIDToken;
                QueryStringParameters = strQueryStringParameters;
           }

        public bool ForcePrompt { get; set; }

        public bool RequestIDToken { get; set; }

        /// <summary>
        /// Regenerated every time the initial URL is built, so each request carries a fresh nonce.
        /// </summary>
        protected string Nonce { get; set; }

        protected string QueryStringParameters { get; set; }

        protected override void OnCreatingInitialUrl(IDictionary<string, string> query)
        {
            if (RequestIDToken == true)
            {
                // Example: a base response_type of token becomes "id_token token", URL-encoded.
                query["response_type"] = WebUtility.UrlEncode("id_token " + query["response_type"]);
                Nonce = Guid.NewGuid().ToString("N");
                query.Add("nonce", Nonce);

                query["scope"] = WebUtility.UrlEncode("openid ") + query["scope"];
            }
            if (ForcePrompt == true)
            {
                // prompt=login asks the identity provider to show its login page even when a
                // session already exists.
                query.Add("prompt", "login");
            }

            // Add 'display' so the login page is mobile-friendly
            query.Add("display", "wap");

            // Add any custom parameters
            if (!string.IsNullOrWhiteSpace(QueryStringParameters))
            {
                // Example: "a=1,b=x" adds a and b, while "c", "d=" and "e=1=2" are skipped because
                // none of them splits into exactly two parts. Adding a key that is already in the
                // query throws ArgumentException.
                string[] parameters = QueryStringParameters.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string strOneParameter in parameters)
                {
                    if (strOneParameter.Contains("="))
                    {
                        string[] splitOneParameter = strOneParameter.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                        if (splitOneParameter.Length == 2)
                        {
                            query.Add(splitOneParameter[0], WebUtility.UrlEncode(splitOneParameter[1]));
                        }
                    }
                }
            }
        }
    }
}
