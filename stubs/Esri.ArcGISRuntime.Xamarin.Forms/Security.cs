// Stand-in for Esri.ArcGISRuntime.Security (ArcGIS Runtime SDK, not served): the credential type the
// locator task takes (the app passes none).
namespace Esri.ArcGISRuntime.Security
{
    public abstract class Credential
    {
    }
}
