using System;

namespace Ixrolia.Xamarin.Services
{
    /// <summary>
    /// Setting boot service.
    /// </summary>
    public interface IAppSettings
    {
        /// <summary>
        /// Gets the setting boolean value.
        /// </summary>
        /// <returns>The setting boolean value.</returns>
        /// <param name="key">Key.</param>
        bool GetSettingBooleanValue(string key);

        /// <summary>
        /// Gets the setting date time value.
        /// </summary>
        /// <returns>The setting date time value.</returns>
        /// <param name="key">Key.</param>
        DateTime GetSettingDateTimeValue(string key);

        /// <summary>
        /// Gets the setting string value.
        /// </summary>
        /// <returns>The setting string value.</returns>
        /// <param name="key">Key.</param>
        string GetSettingStringValue(string key);

        /// <summary>
        /// Gets the setting int value.
        /// </summary>
        /// <returns>The setting int value.</returns>
        /// <param name="key">Key.</param>
        int GetSettingIntValue(string key);

        /// <summary>
        /// Gets the setting float value.
        /// </summary>
        /// <returns>The setting float value.</returns>
        /// <param name="key">Key.</param>
        float GetSettingFloatValue(string key);

        /// <summary>
        /// Does the setting exist.
        /// </summary>
        /// <returns><c>true</c>, if setting exists was done, <c>false</c> otherwise.</returns>
        /// <param name="key">Key.</param>
        bool SettingExists(string key);

        /// <summary>
        /// Get the specified key.
        /// </summary>
        /// <param name="key">Key.</param>
        T Get<T>(string key);
		
        /// <summary>
        /// Untyped write under key. Read it back with the typed getter that matches the stored
        /// value.
        /// </summary>
        void SetSettingValue(string key, object value);
        /// <summary>
        /// Removes the value stored under key, rather than writing an empty or default value.
        /// </summary>
        void ClearSettingValue(string key);
        /// <summary>
        /// Typed write that pairs with Get&lt;T&gt;. Read it back with the same key and T.
        /// </summary>
        void Set<T>(string key, T value);
    }
}
