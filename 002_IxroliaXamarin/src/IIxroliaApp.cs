/*
 * Contract for app-wide settings access and diagnostic message output.
 */
namespace Ixrolia.Xamarin
{ 
    /// <summary>
    /// Ixrolia app.
    /// </summary>
    public interface IIxroliaApp
    {
        Services.IAppSettings AppSettings { get; set; }
        Services.IAppSettingsKeys AppSettingsKeys { get; set; }

        void WriteDiagnosticMessage(string message);
    }
}
