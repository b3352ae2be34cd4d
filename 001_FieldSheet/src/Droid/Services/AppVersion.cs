using Ixrolia.Xamarin.Services;

[assembly: Xamarin.Forms.Dependency(typeof(FieldSheet.Droid.Services.AppVersion))]
namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// The installed package's version name and version code, as the app's manifest declares them.
    /// </summary>
    public class AppVersion : IAppVersion
    {
        public string Version
        {
            get { return Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionName; }
        }

        public string BuildVersion
        {
            get { return Android.App.Application.Context.PackageManager.GetPackageInfo(Android.App.Application.Context.PackageName, 0).VersionCode.ToString(); }
        }
    }
}
