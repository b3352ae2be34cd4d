/*
 * Holds the setting key names for the service URI and baseline font size.
 */
namespace Ixrolia.Xamarin.Services
{
    public interface IAppSettingsKeys
    {
        string WebServiceURIKey { get; set; }
        string BaselineFontSizeKey { get; set; }

    }
}
