/*
 * Checks the Android settings store by writing values, then building a fresh
 * FieldSheetSettingsImpl over the same data folder and reading them back, which stands for an app
 * restart. Each test instance gets its own temporary folder from the field initializer. StartApp
 * resets the phone host onto that folder before each construction, and Dispose deletes the folder
 * with its contents. The credential test shows the user name kept as an ordinary setting while the
 * password is stored where SettingExists does not see it.
 */
using System;
using System.IO;
using Android.Host;
using FieldSheet.Droid.Services;
using FieldSheet.Services;
using Xunit;

namespace FieldSheet.Tests.Droid
{
	[Collection("Phone")]
	public class FieldSheetSettingsImplTests : IDisposable
	{
		private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "settings-test-" + Guid.NewGuid().ToString("N"));

		public void Dispose()
		{
			Directory.Delete(_dataFolder, true);
		}

		/// <summary>
		/// Calling this twice in one test is what simulates a restart: Phone.Reset gets the same
		/// folder both times, so only what the settings implementation wrote there reaches the
		/// second instance.
		/// </summary>
		private FieldSheetSettingsImpl StartApp()
		{
			Phone.Reset(_dataFolder, typeof(FieldSheetSettingsImpl).Assembly);
			return new FieldSheetSettingsImpl(Android.App.Application.Context);
		}

		[Fact]
		public void ValuesKeepTheirTypeAcrossRestartsAndMissingKeysReadLow()
		{
			var settings = StartApp();
			settings.SetSettingValue("flag", true);
			settings.SetSettingValue("count", 42);
			settings.SetSettingValue("version", 2018.3f);
			settings.SetSettingValue("built", new DateTime(2020, 4, 1, 9, 30, 0));
			settings.SetSettingValue("present", true.ToString());

			settings = StartApp();
			Assert.True(settings.GetSettingBooleanValue("flag"));
			Assert.Equal(42, settings.GetSettingIntValue("count"));
			Assert.Equal(2018.3f, settings.GetSettingFloatValue("version"));
			Assert.Equal(new DateTime(2020, 4, 1, 9, 30, 0), settings.GetSettingDateTimeValue("built"));
			Assert.Equal("True", settings.GetSettingStringValue("present"));

			// Reads of an absent key return fixed fallbacks instead of throwing: false, -1 and an
			// empty string, and float and date values that only have to stay below the bounds
			// checked here.
			Assert.False(settings.SettingExists("missing"));
			Assert.False(settings.GetSettingBooleanValue("missing"));
			Assert.Equal(-1, settings.GetSettingIntValue("missing"));
			Assert.True(settings.GetSettingFloatValue("missing") < 11.1f);
			Assert.Equal(string.Empty, settings.GetSettingStringValue("missing"));
			Assert.True(settings.GetSettingDateTimeValue("missing") < new DateTime(2017, 8, 22));
		}

		[Fact]
		public void PasswordIsKeptApartFromTheSettings()
		{
			var settings = StartApp();
			Assert.True(settings.SaveUserCredentials("ada", "s3cret"));

			settings = StartApp();
			Assert.Equal("ada", settings.GetSettingStringValue(FieldSheetSettingsKeys.USERNAME_KEY));
			Assert.Equal("s3cret", settings.RetrieveCurrentUserPassword());
			// The password reads back after the restart, yet its key is still absent from the
			// ordinary settings.
			Assert.False(settings.SettingExists(FieldSheetSettingsKeys.PASSWORD_KEY));

			Assert.True(settings.ClearCurrentUserCredentials());
			Assert.Equal(string.Empty, settings.GetSettingStringValue(FieldSheetSettingsKeys.USERNAME_KEY));
			// After clearing, the user name reads as the empty-string fallback while the password
			// read returns null.
			Assert.Null(settings.RetrieveCurrentUserPassword());
		}
	}
}
