// Stand-in for Mono.Android's Android.Net: the connectivity state is the device's network switch.
using Android.Host;

namespace Android.Net
{
	public class Uri
	{
		private readonly string _text;

		private Uri(string text)
		{
			_text = text;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public string Scheme { get { return new System.Uri(_text).Scheme; } }

		public string Host { get { return new System.Uri(_text).Host; } }

		public override string ToString()
		{
			return _text;
		}
	}

	public class NetworkInfo
	{
		internal NetworkInfo() { }

		public bool IsConnected { get { return Phone.NetworkConnected; } }

		public bool IsConnectedOrConnecting { get { return Phone.NetworkConnected; } }
	}

	public class ConnectivityManager
	{
		/// <summary>Null when the phone has no network, as on Android.</summary>
		public NetworkInfo ActiveNetworkInfo { get { return Phone.NetworkConnected ? new NetworkInfo() : null; } }
	}
}
