using Android.App;
using Android.Content;
using Android.Net;
using Ixrolia.Xamarin.Services;

[assembly: global::Xamarin.Forms.Dependency(typeof(Ixrolia.Xamarin.Android.Services.NetworkTestService))]
namespace Ixrolia.Xamarin.Android.Services
{
    /// <summary>
    /// Android implementation of <see cref="INetworkTestService"/>: asks the connectivity manager
    /// for the active network.
    /// </summary>
    public class NetworkTestService : INetworkTestService
    {
        /// <summary>
        /// True when the device has an active network that is connected.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo activeNetworkInfo = connectivityManager.ActiveNetworkInfo;
            return activeNetworkInfo != null && activeNetworkInfo.IsConnected;
        }
    }
}
