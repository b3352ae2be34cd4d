namespace Ixrolia.Xamarin.Services
{
    /// <summary>
    /// Used to test whether the network is available.
    /// </summary>
    public interface INetworkTestService
    {
		/// <summary>
		/// Gets a value indicating whether this instance is network available.
		/// </summary>
		/// <returns><c>true</c> if this instance is network available; otherwise, <c>false</c>.</returns>
		bool IsNetworkAvailable();
    }
}
