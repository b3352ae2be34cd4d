/*
 * Extension helpers for outgoing web requests. One adds a bearer-token Authorization header, and
 * the other turns a string dictionary into a URL query string.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using FieldSheet.Services.Auth;

namespace FieldSheet.Utilities
{
    public static class HttpUtilities
    {
        /// <summary>
        /// Asks IxroliaIdentityProvider for the access token on every call and sends it after the
        /// 'Bearer ' prefix.
        /// </summary>
        public static void AddAuthorizationHeader(this WebRequest request)
        {
            request.Headers.Add("Authorization", "Bearer " + IxroliaIdentityProvider.GetAccessToken());
        } // public static void AddAuthorizationHeader(this WebRequest request)

        /// <summary>
        /// Emits pairs in the dictionary's enumeration order and joins them with '&amp;', leaving
        /// no trailing separator. For example, {a:'1', b:'x y'} gives '?a=1&amp;b=x+y', because
        /// UrlEncode turns a space into '+'. An empty dictionary gives an empty string with no '?',
        /// and so does null.
        /// </summary>
        public static string ToQueryString(this IDictionary<string, string> inputDictionary,
            bool doPrependQuestionMark = true, bool doEncodeKeysAndValues = true)
        {
            if (inputDictionary == null)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            int index = 0;
            foreach (string key in inputDictionary.Keys)
            {
                if (index == 0 && doPrependQuestionMark)
                {
                    sb.Append("?");
                }

                string value = inputDictionary[key];
                sb.AppendFormat("{0}={1}",
                    doEncodeKeysAndValues ? WebUtility.UrlEncode(key) : key,
                    doEncodeKeysAndValues ? WebUtility.UrlEncode(value) : value);

                if (index < inputDictionary.Count - 1)
                {
                    sb.Append("&");
                }

                index++;
            }

            return sb.ToString();
        } // public static string ToQueryString(this IDictionary<string, string> inputDictionary, ...)
    } // public static class HttpUtilities
} // namespace FieldSheet.Utilities
