// Stand-in for Xamarin.Firebase.Iid/Messaging, Xamarin.GooglePlayServices.Base and
// Plugin.CurrentActivity: the device issues the token and delivers its `push` messages.
using System.IO;
using Android.App;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Firebase.Iid
{
	public class FirebaseInstanceId
	{
		public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

		/// <summary>The token the phone was issued, or null before the first start.</summary>
		public string Token
		{
			get
			{
				string file = Path.Combine(Phone.DataFolder, "firebase_token");
				return File.Exists(file) ? File.ReadAllText(file) : null;
			}
		}
	}

	public class FirebaseInstanceIdService : Service
	{
		public virtual void OnTokenRefresh() { }

		public override IBinder OnBind(Intent intent)
		{
			return null;
		}
	}
}

namespace Firebase.Messaging
{
	public class RemoteMessage
	{
		private readonly Notification _notification;

		public RemoteMessage(string title, string body)
		{
			_notification = new Notification(title, body);
		}

		public Notification GetNotification()
		{
			return _notification;
		}

		public class Notification
		{
			internal Notification(string title, string body)
			{
				Title = title;
				Body = body;
			}

			public string Title { get; }
			public string Body { get; }
		}
	}

	public class FirebaseMessagingService : Service
	{
		public virtual void OnMessageReceived(RemoteMessage message) { }

		public override IBinder OnBind(Intent intent)
		{
			return null;
		}
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
	}

	/// <summary>Play services are present on the device.</summary>
	public class GoogleApiAvailability
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

		public int IsGooglePlayServicesAvailable(Context context)
		{
			return ConnectionResult.Success;
		}
	}
}

namespace Plugin.CurrentActivity
{
	public interface ICurrentActivity
	{
		Activity Activity { get; set; }

		void Init(Activity activity, Bundle bundle);
	}

	public static class CrossCurrentActivity
	{
		public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

		private class CurrentActivityImplementation : ICurrentActivity
		{
			private Activity _activity;

			/// <summary>The activity on top (the one given to Init until another comes up).</summary>
			public Activity Activity
			{
				get { return Phone.CurrentActivity ?? _activity; }
				set { _activity = value; }
			}

			public void Init(Activity activity, Bundle bundle)
			{
				_activity = activity;
			}
		}
	}
}
