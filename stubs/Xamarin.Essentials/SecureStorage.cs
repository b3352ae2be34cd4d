// Stand-in for Xamarin.Essentials.SecureStorage (the served package throws off the device): as on Android,
// the values are kept in the app's own private shared preferences (the Android stand-in's, in the device's
// data folder); there is no key store here to encrypt them with.
using System;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private const string PreferencesName = "xamarinessentials.securestorage";

        private static ISharedPreferences Preferences => Android.App.Application.Context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);

        /// <summary>
        /// The value stored under the key, or null.
        /// </summary>
        public static Task<string> GetAsync(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            return Task.FromResult(Preferences.GetString(key, null));
        }

        public static Task SetAsync(string key, string value)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }
            Preferences.Edit().PutString(key, value).Commit();
            return Task.FromResult(true);
        }
    }
}
