using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using IdentityModel.OidcClient.Browser;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.SystemBrowser))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// OidcClient's browser on Android: opens the sign-in page in the device's browser and
    /// completes when the app receives the redirect (MainActivity passes every link of the app's
    /// scheme to OnRedirect).
    /// </summary>
    public class SystemBrowser : IBrowser
    {
        private static TaskCompletionSource<BrowserResult> _pending;
        private static string _endUrl;

        public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A sign-in still waiting is given up, as when the user leaves the browser.
            _pending?.TrySetResult(new BrowserResult { ResultType = BrowserResultType.UserCancel });

            var pending = new TaskCompletionSource<BrowserResult>();
            _pending = pending;
            _endUrl = options.EndUrl;
            cancellationToken.Register(() => pending.TrySetResult(new BrowserResult { ResultType = BrowserResultType.UserCancel }));

            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(options.StartUrl));
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);

            return pending.Task;
        }

        /// <summary>
        /// Completes the waiting sign-in or sign-out when the link is its redirect; false otherwise.
        /// </summary>
        public static bool OnRedirect(string url)
        {
            TaskCompletionSource<BrowserResult> pending = _pending;
            if (pending == null || string.IsNullOrEmpty(_endUrl) || !url.StartsWith(_endUrl, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            _pending = null;
            pending.TrySetResult(new BrowserResult { ResultType = BrowserResultType.Success, Response = url });
            return true;
        }
    }
}
