// Stand-in for Mono.Android's Android.Content (Context, Intent, SharedPreferences) and
// Android.Content.Res: settings persist to shared_prefs/<name>.xml in the phone's data folder,
// in Android's own file format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Host;
using Android.Net;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Content
{
	public enum FileCreationMode
	{
		Private = 0
	}

	/// <summary>A context of the app: system services, preferences, starting activities and services.</summary>
	public class Context
	{
		public const string LayoutInflaterService = "layout_inflater";
		public const string ConnectivityService = "connectivity";
		public const string InputMethodService = "input_method";

		/// <summary>The installed app's package (the device names it after the app's assembly).</summary>
		public string PackageName { get { return Phone.AppAssembly?.GetName().Name.ToLowerInvariant(); } }

		public Context ApplicationContext { get { return Android.App.Application.Context; } }

		public PackageManager PackageManager { get; } = new PackageManager();

		/// <summary>The app's files folder inside its data folder.</summary>
		public Java.IO.File FilesDir
		{
			get
			{
				string path = Path.Combine(Phone.DataFolder, "files");
				Directory.CreateDirectory(path);
				return new Java.IO.File(path);
			}
		}

		public object GetSystemService(string name)
		{
			switch (name)
			{
				case LayoutInflaterService: return new LayoutInflater(this);
				case ConnectivityService: return new ConnectivityManager();
				case InputMethodService: return new InputMethodManager();
				// This stub gives a new manager on each call. Android hands back the same service
				// object each time for a context.
				default: return null;
			}
		}

		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			return PrefsStore.Get(name);
		}

		public void StartActivity(Intent intent)
		{
			Phone.StartActivity(intent);
		}

		public ComponentName StartService(Intent intent)
		{
			return Phone.StartService(intent);
		}
	}

	public class ComponentName
	{
		public ComponentName(string package, string className)
		{
			PackageName = package;
			ClassName = className;
		}

		public string PackageName { get; }
		public string ClassName { get; }
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		SingleTop = 0x20000000
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionMain = "android.intent.action.MAIN";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";

		private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

		public Intent() { }

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			// The context argument is ignored here. Android takes the component's package from it.
			ComponentType = type;
		}

		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString { get { return Data?.ToString(); } }
		public string Package { get; private set; }
		public ActivityFlags Flags { get; private set; }

		/// <summary>The activity or service class the intent names explicitly.</summary>
		internal Type ComponentType { get; }

		public Intent SetPackage(string packageName)
		{
			Package = packageName;
			return this;
		}

		public Intent AddFlags(ActivityFlags flags)
		{
			Flags |= flags;
			return this;
		}

		public Intent SetFlags(ActivityFlags flags)
		{
			Flags = flags;
			return this;
		}

		public Intent PutExtra(string name, string value)
		{
			_extras[name] = value;
			return this;
		}

		public string GetStringExtra(string name)
		{
			string value;
			return _extras.TryGetValue(name, out value) ? value : null;
		}

		public override string ToString()
		{
			return $"Intent {{ act={Action} dat={Data} pkg={Package} cmp={ComponentType?.FullName} }}";
		}
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; }
	}

	public interface ISharedPreferences
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	/// <summary>The phone's preference files, one object per name as on Android.</summary>
	internal static class PrefsStore
	{
		private static readonly Dictionary<string, SharedPreferences> _files = new Dictionary<string, SharedPreferences>();

		public static ISharedPreferences Get(string name)
		{
			lock (_files)
			{
				SharedPreferences prefs;
				if (!_files.TryGetValue(name, out prefs))
				{
					prefs = new SharedPreferences(Path.Combine(Phone.DataFolder, "shared_prefs", name + ".xml"));
					_files[name] = prefs;
				}
				return prefs;
			}
		}

		public static void Clear()
		{
			lock (_files) { _files.Clear(); }
		}
	}

	/// <summary>
	/// A preference file: typed values read once from the XML file and written back whole on each
	/// commit. Reading a value as another type throws InvalidCastException, as Android's
	/// ClassCastException.
	/// </summary>
	internal class SharedPreferences : ISharedPreferences
	{
		private readonly string _file;
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

		public SharedPreferences(string file)
		{
			_file = file;
			if (!System.IO.File.Exists(file))
			{
				return;
			}
			foreach (XElement e in XDocument.Load(file).Root.Elements())
			{
				string value = (string)e.Attribute("value");
				object typed;
				switch (e.Name.LocalName)
				{
					case "int": typed = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "long": typed = long.Parse(value, CultureInfo.InvariantCulture); break;
					case "float": typed = float.Parse(value, CultureInfo.InvariantCulture); break;
					case "boolean": typed = bool.Parse(value); break;
					default: typed = e.Value; break;
				}
				_values[(string)e.Attribute("name")] = typed;
			}
		}

		public IDictionary<string, object> All
		{
			get { lock (_values) { return new Dictionary<string, object>(_values); } }
		}

		public bool Contains(string key)
		{
			lock (_values) { return _values.ContainsKey(key); }
		}

		public string GetString(string key, string defValue) { return Get(key, defValue); }
		public int GetInt(string key, int defValue) { return Get(key, defValue); }
		public long GetLong(string key, long defValue) { return Get(key, defValue); }
		public float GetFloat(string key, float defValue) { return Get(key, defValue); }
		public bool GetBoolean(string key, bool defValue) { return Get(key, defValue); }

		public ISharedPreferencesEditor Edit()
		{
			return new Editor(this);
		}

		private T Get<T>(string key, T defValue)
		{
			lock (_values)
			{
				object value;
				return _values.TryGetValue(key, out value) ? (T)value : defValue;
			}
		}

		private void Save(Dictionary<string, object> changes, HashSet<string> removed, bool clear)
		{
			lock (_values)
			{
				if (clear)
				{
					_values.Clear();
				}
				foreach (string key in removed)
				{
					_values.Remove(key);
				}
				foreach (var change in changes)
				{
					_values[change.Key] = change.Value;
				}
				var map = new XElement("map", _values.Select(v => Element(v.Key, v.Value)));
				Directory.CreateDirectory(Path.GetDirectoryName(_file));
				new XDocument(new XDeclaration("1.0", "utf-8", "yes"), map).Save(_file);
			}
		}

		private static XElement Element(string name, object value)
		{
			if (value is string)
			{
				return new XElement("string", new XAttribute("name", name), value);
			}
			string type = value is int ? "int" : value is long ? "long" : value is float ? "float" : "boolean";
			string text = Convert.ToString(value, CultureInfo.InvariantCulture);
			return new XElement(type, new XAttribute("name", name), new XAttribute("value", type == "boolean" ? text.ToLowerInvariant() : text));
		}

		private class Editor : ISharedPreferencesEditor
		{
			private readonly SharedPreferences _owner;
			private readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
			private readonly HashSet<string> _removed = new HashSet<string>();
			private bool _clear;

			public Editor(SharedPreferences owner)
			{
				_owner = owner;
			}

			public ISharedPreferencesEditor PutString(string key, string value) { return Put(key, value); }
			public ISharedPreferencesEditor PutInt(string key, int value) { return Put(key, value); }
			public ISharedPreferencesEditor PutLong(string key, long value) { return Put(key, value); }
			public ISharedPreferencesEditor PutFloat(string key, float value) { return Put(key, value); }
			public ISharedPreferencesEditor PutBoolean(string key, bool value) { return Put(key, value); }

			public ISharedPreferencesEditor Remove(string key)
			{
				_changes.Remove(key);
				_removed.Add(key);
				return this;
			}

			public ISharedPreferencesEditor Clear()
			{
				_clear = true;
				return this;
			}

			public bool Commit()
			{
				_owner.Save(_changes, _removed, _clear);
				return true;
			}

			public void Apply()
			{
				// In this stub, Apply writes the file before returning. On Android, Apply updates
				// memory at once and writes the file in the background.
				Commit();
			}

			private ISharedPreferencesEditor Put(string key, object value)
			{
				// A null string removes the key, as on Android.
				if (value == null)
				{
					return Remove(key);
				}
				_changes[key] = value;
				_removed.Remove(key);
				return this;
			}
		}
	}
}

namespace Android.Content.Res
{
	public class ColorStateList
	{
		private ColorStateList(Android.Graphics.Color color)
		{
			DefaultColor = color.ToArgb();
		}

		public int DefaultColor { get; }

		public static ColorStateList ValueOf(Android.Graphics.Color color)
		{
			return new ColorStateList(color);
		}
	}
}
