/*
 * Contract for opening a given logout URL in a native browser.
 */
namespace FieldSheet.Services.Auth
{
    interface ILogoutWebPage
    {
        void StartNativeBrowser(string logoutUrl);
    }
}
