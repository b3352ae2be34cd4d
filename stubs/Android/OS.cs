// Stand-in for Mono.Android's Android.OS and Android.Runtime: the main Looper is the host's UI
// thread.
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.OS
{
	public class Bundle
	{
		private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

		public void PutString(string key, string value)
		{
			_values[key] = value;
		}

		public string GetString(string key)
		{
			string value;
			return _values.TryGetValue(key, out value) ? value : null;
		}
	}

	public interface IBinder
	{
	}

	public class Looper
	{
		private Looper() { }

		/// <summary>The UI thread's looper.</summary>
		public static Looper MainLooper { get; } = new Looper();
	}

	public class Handler : IDisposable
	{
		public Handler(Looper looper) { }

		/// <summary>Runs the action on the looper's thread (the UI thread).</summary>
		public bool Post(Action action)
		{
			UiLoop.Main.Post(action);
			return true;
		}

		public void Dispose() { }
	}

	public static class Process
	{
		public static int MyPid()
		{
			return System.Diagnostics.Process.GetCurrentProcess().Id;
		}

		/// <summary>Ends the app: every activity of it finishes.</summary>
		public static void KillProcess(int pid)
		{
			foreach (Android.App.Activity activity in new List<Android.App.Activity>(Phone.Activities))
			{
				activity.Finish();
			}
		}
	}
}

namespace Android.Runtime
{
	/// <summary>Resource ids are fixed here: there is no library resource table to merge.</summary>
	public static class ResourceIdManager
	{
		public static void UpdateIdValues() { }
	}
}
