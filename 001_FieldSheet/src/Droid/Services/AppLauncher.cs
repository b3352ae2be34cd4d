/*
 * Opens another installed app by handing a link to that one package, and reports whether the
 * package is installed or enabled. Each method answers at once through a finished Task, turning a
 * missing package or handler into false instead of an exception; only Launch uses the uri.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using FieldSheet.Utilities;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.AppLauncher))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Opens another installed app through its link, limited to that app's package.
    /// </summary>
    public class AppLauncher : IAppLauncher
    {
        public Task<bool> Launch(Uri uri, string packageName)
        {
            try
            {
                var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString()));
                // Limiting the intent to the package means a link that package cannot handle
                // throws ActivityNotFoundException, caught below, instead of opening elsewhere.
                intent.SetPackage(packageName);
                // Needed because the activity is started from the application context, not from an
                // activity.
                intent.AddFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(intent);
                return Task.FromResult(true);
            }
            catch (ActivityNotFoundException)
            {
                return Task.FromResult(false);
            }
        }

        public Task<bool> IsInstalled(Uri uri, string packageName)
        {
            try
            {
                // Only whether this throws matters; the package info itself is discarded.
                Android.App.Application.Context.PackageManager.GetPackageInfo(packageName, PackageInfoFlags.Activities);
                return Task.FromResult(true);
            }
            catch (PackageManager.NameNotFoundException)
            {
                return Task.FromResult(false);
            }
        }

        public Task<bool> IsEnabled(Uri uri, string packageName)
        {
            try
            {
                // Installed but disabled reads false, the same as not installed.
                return Task.FromResult(Android.App.Application.Context.PackageManager.GetApplicationInfo(packageName, 0).Enabled);
            }
            catch (PackageManager.NameNotFoundException)
            {
                return Task.FromResult(false);
            }
        }
    }
}
