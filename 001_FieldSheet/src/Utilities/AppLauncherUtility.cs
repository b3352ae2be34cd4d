/*
 * Static pass-throughs to the platform implementations of IAppLauncher and
 * ILaunchStoreAppForFieldSurveyor. Each call resolves its implementation with
 * DependencyService.Get at call time and returns that task unchanged.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace FieldSheet.Utilities
{
    internal static class AppLauncherUtility
    {
        public static Task<bool> Launch(Uri uri, string packageName)
		{
            // If no implementation is registered, Get returns null and this line throws
            // NullReferenceException.
            return DependencyService.Get<IAppLauncher>().Launch(uri, packageName);
		}

        public static Task<bool> IsInstalled (Uri uri, string packageName)
        {
            return DependencyService.Get<IAppLauncher>().IsInstalled(uri, packageName);
        }

        public static Task<bool> IsEnabled(Uri uri, string packageName)
        {
            return DependencyService.Get<IAppLauncher>().IsEnabled(uri, packageName);
        }

        public static Task<bool> LaunchStoreAppForFieldSurveyor()
        {
            return DependencyService.Get<ILaunchStoreAppForFieldSurveyor>().Launch();
        }
    }
}
