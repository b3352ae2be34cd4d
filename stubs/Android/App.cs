// Stand-in for Mono.Android's Android.App (activities, services, dialogs, manifest attributes)
// and Android.Content.PM, headless: the host in Android.Host runs their lifecycles.
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
	/// <summary>The application object; Context is the app-wide context the host makes at start.</summary>
	public class Application : Context
	{
		public static Context Context { get; internal set; } = new Context();
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1,
		SingleTask = 2,
		SingleInstance = 3
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public bool MainLauncher { get; set; }
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public bool NoHistory { get; set; }
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute
	{
		public bool Exported { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions)
		{
			Actions = actions;
		}

		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
		public string[] DataSchemes { get; set; }
		public string DataHost { get; set; }

		/// <summary>True when a VIEW intent for the URL resolves to this filter.</summary>
		public bool Matches(System.Uri uri)
		{
			bool scheme = string.Equals(DataScheme, uri.Scheme, StringComparison.OrdinalIgnoreCase)
				|| (DataSchemes != null && Array.Exists(DataSchemes, s => string.Equals(s, uri.Scheme, StringComparison.OrdinalIgnoreCase)));
			bool host = DataHost == null || string.Equals(DataHost, uri.Host, StringComparison.OrdinalIgnoreCase);
			return scheme && host && Array.IndexOf(Actions, Intent.ActionView) >= 0;
		}
	}

	/// <summary>An activity; the host calls its lifecycle methods on the UI thread.</summary>
	public class Activity : Context
	{
		private enum State { New, Resumed, Paused, Finished }

		private State _state;

		public Intent Intent { get; set; }

		public ScreenOrientation RequestedOrientation { get; set; }

		public Window Window { get; } = new Window();

		public bool IsFinishing { get { return _state == State.Finished; } }

		protected virtual void OnCreate(Bundle savedInstanceState) { }

		protected virtual void OnStart() { }

		protected virtual void OnResume() { }

		protected virtual void OnPause() { }

		protected virtual void OnStop() { }

		protected virtual void OnDestroy() { }

		protected virtual void OnNewIntent(Intent intent) { }

		public virtual void OnBackPressed()
		{
			Finish();
		}

		/// <summary>
		/// In this stub, OnPause, OnStop and OnDestroy all run at once inside Finish. Android calls
		/// them later from its message loop.
		/// </summary>
		public void Finish()
		{
			if (_state == State.Finished)
			{
				return;
			}
			Pause();
			_state = State.Finished;
			OnStop();
			OnDestroy();
			Phone.Finished(this);
		}

		public void FinishAffinity()
		{
			foreach (Activity activity in new List<Activity>(Phone.Activities))
			{
				activity.Finish();
			}
		}

		internal void Create(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
			OnStart();
			_state = State.Resumed;
			OnResume();
		}

		internal void NewIntent(Intent intent)
		{
			OnNewIntent(intent);
		}

		internal void Pause()
		{
			if (_state == State.Resumed)
			{
				_state = State.Paused;
				OnPause();
			}
		}

		internal void Resume()
		{
			if (_state == State.Paused)
			{
				_state = State.Resumed;
				OnResume();
			}
		}
	}

	public enum StartCommandResult
	{
		StickyCompatibility = 0,
		Sticky = 1,
		NotSticky = 2,
		RedeliverIntent = 3
	}

	[Flags]
	public enum StartCommandFlags
	{
		None = 0,
		Redelivery = 1,
		Retry = 2
	}

	/// <summary>A started service; the host keeps one instance per type, as Android does.</summary>
	public abstract class Service : Context
	{
		public virtual void OnCreate() { }

		public abstract IBinder OnBind(Intent intent);

		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
		{
			return StartCommandResult.Sticky;
		}

		public virtual void OnDestroy() { }
	}

	/// <summary>A native dialog: shown on the device's screen until one of its buttons is pressed.</summary>
	public class Dialog
	{
		private PendingDialog _shown;

		protected string DialogTitle;
		protected string DialogMessage;
		protected readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> DialogButtons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

		public Dialog(Context context)
		{
			Context = context;
		}

		public Context Context { get; }

		public Window Window { get; } = new Window();

		public void SetTitle(string title)
		{
			DialogTitle = title;
		}

		public void Show()
		{
			if (_shown != null)
			{
				return;
			}
			var buttons = DialogButtons.ConvertAll(b => b.Key);
			_shown = new PendingDialog("dialog", DialogTitle, DialogMessage, buttons, Pressed);
			Phone.Dialogs.Add(_shown);
		}

		public void Hide()
		{
			Dismiss();
		}

		public void Dismiss()
		{
			if (_shown != null)
			{
				Phone.Dialogs.Remove(_shown);
				_shown = null;
			}
		}

		private void Pressed(string button)
		{
			_shown = null;
			int index = DialogButtons.FindIndex(b => b.Key == button);
			if (index >= 0)
			{
				DialogButtons[index].Value?.Invoke(this, new DialogClickEventArgs(-1 - index));
			}
		}
	}

	public class AlertDialog : Dialog
	{
		protected AlertDialog(Context context) : base(context) { }

		public void SetMessage(string message)
		{
			DialogMessage = message;
		}

		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
		{
			DialogButtons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler));
		}

		public class Builder
		{
			private readonly Context _context;

			public Builder(Context context)
			{
				_context = context;
			}

			public AlertDialog Create()
			{
				return new AlertDialog(_context);
			}
		}
	}

	public class TimePickerDialog : AlertDialog
	{
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView)
			: base(context)
		{
			// The OK button reports the hour and minute passed in. Unlike Android's picker, this
			// stub lets no time be chosen, so the result always equals the start time.
			SetButton("OK", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(hourOfDay, minute)));
		}

		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler)
		{
			SetButton(text, handler);
		}

		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(int hourOfDay, int minute)
			{
				HourOfDay = hourOfDay;
				Minute = minute;
			}

			public int HourOfDay { get; }
			public int Minute { get; }
		}
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Unspecified = -1,
		Landscape = 0,
		Portrait = 1,
		FullUser = 13
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 128,
		ScreenSize = 1024
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1
	}

	public class ApplicationInfo
	{
		public bool Enabled { get; set; } = true;
	}

	public class PackageInfo
	{
		public string PackageName { get; set; }
		public ApplicationInfo ApplicationInfo { get; set; } = new ApplicationInfo();
		public string VersionName { get; set; }
		public int VersionCode { get; set; }
	}

	/// <summary>The phone's package list: the app itself and the apps the device installed.</summary>
	public class PackageManager
	{
		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			if (!Phone.IsInstalled(packageName))
			{
				throw new NameNotFoundException(packageName);
			}
			// The app's version is the one its manifest declares (AndroidManifest.xml, embedded in
			// the app's assembly); another installed app's is not known.
			var info = new PackageInfo { PackageName = packageName };
			using (var manifest = packageName == Android.App.Application.Context.PackageName ? Phone.AppAssembly?.GetManifestResourceStream("AndroidManifest.xml") : null)
			{
				if (manifest != null)
				{
					XNamespace android = "http://schemas.android.com/apk/res/android";
					XElement root = XDocument.Load(manifest).Root;
					info.VersionName = (string)root.Attribute(android + "versionName");
					info.VersionCode = (int?)root.Attribute(android + "versionCode") ?? 0;
				}
			}
			return info;
		}

		public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
		{
			return GetPackageInfo(packageName, flags).ApplicationInfo;
		}

		public class NameNotFoundException : Exception
		{
			public NameNotFoundException(string name) : base(name) { }
		}
	}
}

namespace Java.IO
{
	/// <summary>A path on the phone's storage.</summary>
	public class File
	{
		public File(string path)
		{
			AbsolutePath = System.IO.Path.GetFullPath(path);
		}

		public string AbsolutePath { get; }

		public string Path { get { return AbsolutePath; } }
	}
}
