// Stand-in: the rest of the phone around the app (activity manager, services, network switch,
// Firebase delivery, browser, maps app, other installed apps, dialogs on screen). Not an Android
// API: the text-screen device drives it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Android.App;
using Android.Content;

namespace Android.Host
{
	/// <summary>
	/// The phone's state: where the app keeps its data, which activities and services run, the
	/// network switch, what the browser shows, the dialogs waiting for an answer and the events the
	/// device reports.
	/// </summary>
	public static class Phone
	{
		private static readonly ConcurrentQueue<string> _events = new ConcurrentQueue<string>();
		private static readonly IWebProxy _originalProxy = WebRequest.DefaultWebProxy;
		private static bool _networkConnected = true;
		private const string InstalledPackagesFile = "installed_packages";

		internal static readonly List<Activity> Activities = new List<Activity>();
		internal static readonly Dictionary<Type, Service> Services = new Dictionary<Type, Service>();

		/// <summary>The app's private data folder (files, databases, shared_prefs).</summary>
		public static string DataFolder { get; private set; } = Path.Combine(Path.GetTempPath(), "android-data");

		/// <summary>The installed app (its activities, services and receivers).</summary>
		public static Assembly AppAssembly { get; private set; }

		/// <summary>Dialogs on screen, the newest last (alerts, action sheets, prompts, native dialogs).</summary>
		public static List<PendingDialog> Dialogs { get; } = new List<PendingDialog>();

		/// <summary>The URL the browser was asked to show and has not followed yet, or null.</summary>
		public static string BrowserUrl { get; set; }

		/// <summary>The activity on top, or null when the app is not running.</summary>
		public static Activity CurrentActivity
		{
			get { lock (Activities) { return Activities.LastOrDefault(); } }
		}

		public static bool NetworkConnected
		{
			get { return _networkConnected; }
			set
			{
				_networkConnected = value;
				// Without a network every web request fails to connect, as on a phone in flight mode.
				WebRequest.DefaultWebProxy = value ? _originalProxy : new NoNetwork();
			}
		}

		/// <summary>Starts a new session of the phone: a data folder and the app that is installed.</summary>
		public static void Reset(string dataFolder, Assembly appAssembly)
		{
			DataFolder = dataFolder;
			Directory.CreateDirectory(dataFolder);
			AppAssembly = appAssembly;
			lock (Activities) { Activities.Clear(); }
			Services.Clear();
			Dialogs.Clear();
			BrowserUrl = null;
			NetworkConnected = true;
			while (_events.TryDequeue(out _)) { }
			Android.Content.PrefsStore.Clear();
			Application.Context = new Context();
		}

		/// <summary>The phone switches off: the app's running services are destroyed, their timers stop.</summary>
		public static void SwitchOff()
		{
			foreach (Service service in Services.Values)
			{
				service.OnDestroy();
			}
			Services.Clear();
		}

		/// <summary>Something the user sees besides the page (the browser opening, a crash...).</summary>
		public static void Report(string line)
		{
			_events.Enqueue(line);
		}

		public static List<string> TakeEvents()
		{
			var list = new List<string>();
			while (_events.TryDequeue(out string line))
			{
				list.Add(line);
			}
			return list;
		}

		/// <summary>
		/// Installs another app by its package name; the phone keeps the list in its data folder, so
		/// it stays installed when the app restarts.
		/// </summary>
		public static void Install(string packageName)
		{
			if (!IsInstalled(packageName))
			{
				File.AppendAllLines(Path.Combine(DataFolder, InstalledPackagesFile), new[] { packageName });
			}
		}

		/// <summary>True for the app itself and for each other app installed on the phone.</summary>
		public static bool IsInstalled(string packageName)
		{
			string file = Path.Combine(DataFolder, InstalledPackagesFile);
			return packageName == Application.Context.PackageName || File.Exists(file) && File.ReadAllLines(file).Contains(packageName);
		}

		/// <summary>The activity the app marks [Activity(MainLauncher = true)].</summary>
		public static Type FindMainLauncher(Assembly app)
		{
			return TypesOf(app).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
				&& t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
		}

		/// <summary>Starts an activity on the UI thread as the activity manager does.</summary>
		public static Activity Launch(Type activityType, Intent intent)
		{
			Activity previous = CurrentActivity;
			Activity activity = (Activity)Activator.CreateInstance(activityType);
			activity.Intent = intent;
			lock (Activities) { Activities.Add(activity); }
			previous?.Pause();
			activity.Create(null);
			return activity;
		}

		/// <summary>
		/// Hands a URL to the app as Android would: to the activity whose [IntentFilter] names its
		/// scheme (OnNewIntent when it runs single-top/single-task, else a new instance). False when no
		/// activity of the app takes it.
		/// </summary>
		public static bool Deliver(Uri uri)
		{
			Type target = FindActivityFor(uri);
			if (target == null)
			{
				return false;
			}
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.OriginalString));
			ActivityAttribute attribute = target.GetCustomAttribute<ActivityAttribute>();
			Activity running;
			lock (Activities) { running = Activities.LastOrDefault(a => a.GetType() == target); }
			if (running != null && attribute != null && attribute.LaunchMode != LaunchMode.Multiple
				&& (attribute.LaunchMode != LaunchMode.SingleTop || running == CurrentActivity))
			{
				running.NewIntent(intent);
			}
			else
			{
				Launch(target, intent);
			}
			return true;
		}

		/// <summary>The app's activity registered for the URL's scheme (and host, when it names one).</summary>
		public static Type FindActivityFor(Uri uri)
		{
			if (AppAssembly == null)
			{
				return null;
			}
			return TypesOf(AppAssembly).FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
				&& t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Matches(uri)));
		}

		/// <summary>Delivers a Firebase message to the app's messaging service.</summary>
		public static bool Push(string title, string body)
		{
			var service = StartAppService<Firebase.Messaging.FirebaseMessagingService>();
			service?.OnMessageReceived(new Firebase.Messaging.RemoteMessage(title, body));
			return service != null;
		}

		/// <summary>Issues the Firebase token on the first start and tells the app's token service.</summary>
		public static void IssueFirebaseToken()
		{
			string file = Path.Combine(DataFolder, "firebase_token");
			if (File.Exists(file))
			{
				return;
			}
			File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			StartAppService<Firebase.Iid.FirebaseInstanceIdService>()?.OnTokenRefresh();
		}

		/// <summary>The app's classes that load (some may need libraries the device lacks).</summary>
		private static IEnumerable<Type> TypesOf(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(t => t != null);
			}
		}

		internal static void Finished(Activity activity)
		{
			bool wasTop;
			lock (Activities)
			{
				wasTop = Activities.LastOrDefault() == activity;
				Activities.Remove(activity);
			}
			if (wasTop)
			{
				CurrentActivity?.Resume();
			}
			if (CurrentActivity == null)
			{
				Report("app closed");
			}
		}

		internal static void StartActivity(Intent intent)
		{
			if (intent.ComponentType != null)
			{
				Launch(intent.ComponentType, intent);
				return;
			}
			Uri uri = intent.Data == null ? null : new Uri(intent.Data.ToString());
			if (uri != null && intent.Package == null && Deliver(uri))
			{
				return;
			}
			if (uri != null && intent.Action == Intent.ActionView && intent.Package == null
				&& (uri.Scheme == "http" || uri.Scheme == "https"))
			{
				BrowserUrl = uri.OriginalString;
				Report("browser: " + uri.OriginalString);
				return;
			}
			// The maps app every phone has: navigation and place links.
			if (uri != null && intent.Action == Intent.ActionView && intent.Package == null
				&& (uri.Scheme == "google.navigation" || uri.Scheme == "geo"))
			{
				Report("maps: " + uri.OriginalString);
				return;
			}
			// Another installed app takes what is sent to its package.
			if (intent.Package != null && intent.Package != Application.Context.PackageName && IsInstalled(intent.Package))
			{
				Report($"app {intent.Package}: {intent}");
				return;
			}
			throw new ActivityNotFoundException("No Activity found to handle " + intent);
		}

		internal static ComponentName StartService(Intent intent)
		{
			Type type = intent.ComponentType;
			Service service;
			if (!Services.TryGetValue(type, out service))
			{
				service = (Service)Activator.CreateInstance(type);
				Services[type] = service;
				service.OnCreate();
			}
			service.OnStartCommand(intent, StartCommandFlags.None, Services.Count);
			return new ComponentName(Application.Context.PackageName, type.FullName);
		}

		private static T StartAppService<T>() where T : Service
		{
			Type type = AppAssembly == null ? null : TypesOf(AppAssembly).FirstOrDefault(t => typeof(T).IsAssignableFrom(t) && !t.IsAbstract);
			if (type == null)
			{
				return null;
			}
			Service service;
			if (!Services.TryGetValue(type, out service))
			{
				service = (Service)Activator.CreateInstance(type);
				Services[type] = service;
				service.OnCreate();
			}
			return (T)service;
		}
	}

	/// <summary>Sends every request to a port where nothing listens (loopback included).</summary>
	internal class NoNetwork : IWebProxy
	{
		public ICredentials Credentials { get; set; }

		public System.Uri GetProxy(System.Uri destination)
		{
			return new System.Uri("http://127.0.0.1:9/");
		}

		public bool IsBypassed(System.Uri host)
		{
			return false;
		}
	}

	/// <summary>A dialog on screen waiting for the user to press one of its buttons.</summary>
	public class PendingDialog
	{
		private readonly Action<string> _answer;

		public PendingDialog(string kind, string title, string message, IEnumerable<string> buttons, Action<string> answer)
		{
			Kind = kind;
			Title = title;
			Message = message;
			Buttons = buttons.Where(b => b != null).ToList();
			_answer = answer;
		}

		/// <summary>alert, sheet, prompt or dialog (a native Android dialog).</summary>
		public string Kind { get; }
		public string Title { get; set; }
		public string Message { get; set; }
		public List<string> Buttons { get; }
		/// <summary>The text typed into a prompt.</summary>
		public string Text { get; set; }

		/// <summary>Presses a button (null: the dialog is cancelled with Back). Runs on the UI thread.</summary>
		public void Answer(string button)
		{
			Phone.Dialogs.Remove(this);
			_answer(button);
		}
	}
}
