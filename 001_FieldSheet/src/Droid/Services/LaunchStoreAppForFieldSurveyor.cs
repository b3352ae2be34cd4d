/*
 * Registered with Xamarin.Forms' DependencyService, it opens a fixed package's store listing. It
 * tries a market link first, then the Play Store web address, and returns an already completed
 * task.
 */
using System.Threading.Tasks;
using Android.Content;
using FieldSheet.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.LaunchStoreAppForFieldSurveyor))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Opens Field Surveyor's page in the store app, or in the browser when there is no store app.
    /// </summary>
    public class LaunchStoreAppForFieldSurveyor : ILaunchStoreAppForFieldSurveyor
    {
        private const string PackageName = "com.renvanor.fieldsurveyor";

        public Task<bool> Launch()
        {
            // The || short-circuits, so the web link is tried only when the market link has no
            // handler; false means neither found an activity.
            return Task.FromResult(View("market://details?id=" + PackageName)
                || View("https://play.google.com/store/apps/details?id=" + PackageName));
        }

        private static bool View(string url)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                // Required because the intent is started from the application context rather than
                // from an activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
                return true;
            }
            catch (ActivityNotFoundException)
            {
                return false;
            }
        }
    }
}
