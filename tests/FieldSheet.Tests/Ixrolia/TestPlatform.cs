/*
 * Sets up just enough of Xamarin.Forms off-device for tests to create pages and controls, plus a
 * dictionary-backed app that pages reach through Application.Current. Init is the single entry
 * point. Under a lock it reinstalls the platform services on every call, registers the keyboard
 * and resource dependencies once, and ensures the current application is a TestApp, which it
 * returns. The platform services run main-thread work inline, report Android, and answer sizing,
 * colours, streams, storage and timers with inert values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ixrolia.Xamarin;
using Ixrolia.Xamarin.Services;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FieldSheet.Tests.IxroliaXamarin
{
    using Device = Xamarin.Forms.Device;

    /// <summary>
    /// Just enough of a Xamarin.Forms platform to create pages and controls off-device, and an
    /// Ixrolia app whose settings live in a dictionary.
    /// </summary>
    static class TestPlatform
    {
        /// <summary>
        /// Guards Init, because test classes in different collections may call it at the same time.
        /// </summary>
        static readonly object _lock = new object();
        static bool _isInitialized;

        public static TestApp Init()
        {
            lock (_lock)
            {
                // The Android stand-in's Forms.Init (device tests) installs its own platform:
                // this one is put back each time.
                Device.PlatformServices = new PlatformServices();
                // Dependency registrations last for the whole process, so they are made only on
                // the first call.
                if (!_isInitialized)
                {
                    DependencyService.Register<IKeyboardUtility, NoKeyboard>();
                    DependencyService.Register<ISystemResourcesProvider, SystemResources>();
                    _isInitialized = true;
                }
                // An existing TestApp is kept, so settings written by one test remain visible to
                // later tests in the same process.
                if (!(Application.Current is TestApp))
                {
                    Application.Current = new TestApp();
                }
                return (TestApp)Application.Current;
            }
        }

        class NoKeyboard : IKeyboardUtility
        {
            public void HideKeyboard()
            {
            }
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Runs the action synchronously on the calling thread, so anything a page posts to the
            /// main thread has finished when the call returns.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => null;
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
            public IIsolatedStorageFile GetUserStoreForApplication() => null;
            public void OpenUriAction(Uri uri) { }
            /// <summary>
            /// Timers never fire; the callback is dropped.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public void QuitApplication() { }
        }
    }

    /// <summary>
    /// Acts as the application, the settings store and the source of settings-key names at once.
    /// The AppSettings and AppSettingsKeys setters ignore their value, so both properties always
    /// return this object.
    /// </summary>
    class TestApp : Application, IIxroliaApp, IAppSettingsKeys, IAppSettings
    {
        readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

        public IAppSettings AppSettings { get { return this; } set { } }
        public IAppSettingsKeys AppSettingsKeys { get { return this; } set { } }
        public string WebServiceURIKey { get; set; } = "WebServiceURI";
        public string BaselineFontSizeKey { get; set; } = "BaselineFontSize";

        public void WriteDiagnosticMessage(string message) { }

        /// <summary>
        /// A missing key reads as "" or -1, while a stored value of another type makes the cast
        /// throw. The other typed reads, generic access and clearing all throw
        /// NotSupportedException.
        /// </summary>
        public string GetSettingStringValue(string key) => SettingExists(key) ? (string)_settings[key] : "";
        public int GetSettingIntValue(string key) => SettingExists(key) ? (int)_settings[key] : -1;
        public bool SettingExists(string key) => _settings.ContainsKey(key);
        public void SetSettingValue(string key, object value) => _settings[key] = value;
        public bool GetSettingBooleanValue(string key) => throw new NotSupportedException();
        public DateTime GetSettingDateTimeValue(string key) => throw new NotSupportedException();
        public float GetSettingFloatValue(string key) => throw new NotSupportedException();
        public T Get<T>(string key) => throw new NotSupportedException();
        public void ClearSettingValue(string key) => throw new NotSupportedException();
        public void Set<T>(string key, T value) => throw new NotSupportedException();
    }
}
