// Stand-in for Esri.ArcGISRuntime.ArcGISRuntimeEnvironment (ArcGIS Runtime SDK, not served).
namespace Esri.ArcGISRuntime
{
    public static class ArcGISRuntimeEnvironment
    {
        /// <summary>
        /// Takes the app's licence key. Nothing here is licensed by it: the stand-in has no
        /// licensed features to unlock.
        /// </summary>
        public static void SetLicense(string licenseKey)
        {
        }
    }
}
