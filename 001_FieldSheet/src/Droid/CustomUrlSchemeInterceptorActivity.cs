using System;
using Android.App;
using Android.Content;
using Android.OS;
using FieldSheet.Services.Auth;

namespace FieldSheet.Droid
{
    /// <summary>
    /// Receives the implicit-flow sign-in redirect (fieldsheet-auth://localhost#...) from the
    /// browser, hands it to the waiting authenticator and closes, which brings the app back.
    /// </summary>
    [Activity(Label = "CustomUrlSchemeInterceptorActivity", NoHistory = true, LaunchMode = LaunchMode.SingleTop)]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = IxroliaIdentityProvider.AuthenticatedRedirectUriDataSchemeString)]
    public class CustomUrlSchemeInterceptorActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            AuthenticationState.IxroliaIDAuthenticator?.OnPageLoading(new Uri(Intent.DataString));

            Finish();
        }
    }
}
