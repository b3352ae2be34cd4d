/*
 * Read-only access to the app's version and build version strings.
 */
namespace Ixrolia.Xamarin.Services
{
    public interface IAppVersion
    {
        string Version { get; }
        string BuildVersion { get; }

    }
}
