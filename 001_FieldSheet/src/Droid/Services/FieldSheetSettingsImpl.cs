using System;
using System.Globalization;
using Android.Content;
using FieldSheet.Interfaces;
using FieldSheet.Services;

namespace FieldSheet.Droid.Services
{
    /// <summary>
    /// Android settings store: values live in the app's shared preferences with their own type,
    /// the signed-in user's password in a separate private preference file named for the
    /// credentials vault.
    /// </summary>
    public class FieldSheetSettingsImpl : IFieldSheetSettings
    {
        private const string PreferencesName = "FieldSheetSettings";
        private readonly ISharedPreferences _preferences;
        private readonly ISharedPreferences _vault;

        public FieldSheetSettingsImpl(Context context)
        {
            _preferences = context.GetSharedPreferences(PreferencesName, FileCreationMode.Private);
            _vault = context.GetSharedPreferences(FieldSheetSettingsKeys.VAULT_RESOURCE, FileCreationMode.Private);
        }

        /// <summary>
        /// False when the key is missing.
        /// </summary>
        public bool GetSettingBooleanValue(string key)
        {
            object value = Read(key);
            return value is bool ? (bool)value : value is string && bool.TryParse((string)value, out bool parsed) && parsed;
        }

        /// <summary>
        /// DateTime.MinValue when the key is missing, older than any date the app checks against.
        /// </summary>
        public DateTime GetSettingDateTimeValue(string key)
        {
            object value = Read(key);
            if (value is long)
            {
                return new DateTime((long)value);
            }
            return value is string && DateTime.TryParse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out DateTime parsed) ? parsed : DateTime.MinValue;
        }

        /// <summary>
        /// Empty when the key is missing; other types come back as their text.
        /// </summary>
        public string GetSettingStringValue(string key)
        {
            object value = Read(key);
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// -1 when the key is missing or holds no number.
        /// </summary>
        public int GetSettingIntValue(string key)
        {
            object value = Read(key);
            if (value is int)
            {
                return (int)value;
            }
            return value is string && int.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int parsed) ? parsed : -1;
        }

        /// <summary>
        /// -1 when the key is missing or holds no number, so a version never stored reads low.
        /// </summary>
        public float GetSettingFloatValue(string key)
        {
            object value = Read(key);
            if (value is float || value is int)
            {
                return Convert.ToSingle(value);
            }
            return value is string && float.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out float parsed) ? parsed : -1f;
        }

        public bool SettingExists(string key)
        {
            return _preferences.Contains(key);
        }

        public T Get<T>(string key)
        {
            object value = Read(key);
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(DateTime))
            {
                return (T)(object)GetSettingDateTimeValue(key);
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// bool, int, long, float and string keep their type; a DateTime is kept as its ticks and
        /// anything else as its text.
        /// </summary>
        public void SetSettingValue(string key, object value)
        {
            ISharedPreferencesEditor editor = _preferences.Edit();
            switch (value)
            {
                case bool b: editor.PutBoolean(key, b); break;
                case int i: editor.PutInt(key, i); break;
                case long l: editor.PutLong(key, l); break;
                case float f: editor.PutFloat(key, f); break;
                case DateTime d: editor.PutLong(key, d.Ticks); break;
                case null: editor.Remove(key); break;
                default: editor.PutString(key, Convert.ToString(value, CultureInfo.InvariantCulture)); break;
            }
            editor.Commit();
        }

        public void ClearSettingValue(string key)
        {
            _preferences.Edit().Remove(key).Commit();
        }

        public void Set<T>(string key, T value)
        {
            SetSettingValue(key, value);
        }

        /// <summary>
        /// The username goes with the other settings, the password into the vault.
        /// </summary>
        public bool SaveUserCredentials(string username, string password)
        {
            SetSettingValue(FieldSheetSettingsKeys.USERNAME_KEY, username);
            return _vault.Edit().PutString(FieldSheetSettingsKeys.PASSWORD_KEY, password).Commit();
        }

        public string RetrieveCurrentUserPassword()
        {
            return _vault.GetString(FieldSheetSettingsKeys.PASSWORD_KEY, null);
        }

        public bool ClearCurrentUserCredentials()
        {
            ClearSettingValue(FieldSheetSettingsKeys.USERNAME_KEY);
            return _vault.Edit().Remove(FieldSheetSettingsKeys.PASSWORD_KEY).Commit();
        }

        private object Read(string key)
        {
            _preferences.All.TryGetValue(key, out object value);
            return value;
        }
    }
}
