// Stand-in for Xamarin.Auth.Presenters.OAuthLoginPresenter and Xamarin.Auth.XamarinForms.AuthenticatorPage
// (package not served): the sign-in page opens in the device's browser (Device.OpenUri).
using System;
using Xamarin.Forms;

namespace Xamarin.Auth.Presenters
{
    public class OAuthLoginPresenter
    {
        /// <summary>
        /// Opens the authenticator's first page in the browser; the browser's load of the redirect
        /// URL must reach the authenticator's OnPageLoading.
        /// </summary>
        public async void Login(Authenticator authenticator)
        {
            try
            {
                Device.OpenUri(await authenticator.GetInitialUrlAsync());
            }
            catch (Exception ex)
            {
                authenticator.OnError(ex.Message);
            }
        }
    }
}

namespace Xamarin.Auth.XamarinForms
{
    public class AuthenticatorPage : ContentPage
    {
        public Authenticator Authenticator { get; set; }
    }
}
