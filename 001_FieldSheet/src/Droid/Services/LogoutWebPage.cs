using Android.Content;
using FieldSheet.Services.Auth;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.LogoutWebPage))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Opens the identity provider's logout page in the device's browser.
    /// </summary>
    internal class LogoutWebPage : ILogoutWebPage
    {
        public void StartNativeBrowser(string logoutUrl)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(logoutUrl));
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
