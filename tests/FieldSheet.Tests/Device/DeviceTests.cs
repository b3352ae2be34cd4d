using System;
using System.IO;
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace FieldSheet.Tests.Device
{
	/// <summary>
	/// The text-screen device over a one-page app of the test's own: typing, tapping, an alert
	/// shown until it is answered.
	/// </summary>
	[Collection("Phone")]
	public class DeviceTests : IDisposable
	{
		private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "device-test-" + Guid.NewGuid().ToString("N"));
		private readonly TextDevice.Device _device;

		public DeviceTests()
		{
			_device = new TextDevice.Device(_dataFolder, typeof(GreeterActivity));
		}

		public void Dispose()
		{
			_device.Dispose();
			Directory.Delete(_dataFolder, true);
		}

		[Fact]
		public void AlertWaitsForTheAnswer()
		{
			Assert.Equal(string.Empty, _device.Start());
			Assert.Equal(string.Empty, _device.Run("type name Ada"));
			_device.Run("tap Greet");

			Assert.Contains("alert: Hello: Ada [OK]", _device.Run("show"));
			Assert.Contains("label status: waiting", _device.Run("show"));

			_device.Run("answer OK");
			string screen = _device.Run("show");
			Assert.DoesNotContain("alert:", screen);
			Assert.Contains("label status: answered", screen);
		}

		[Fact]
		public void PushMessageShowsTheAppsAlertUntilDismissed()
		{
			_device.Start();
			_device.Run("push Job \"Pipe burst on Main St\"");

			Assert.Contains("dialog: Job: Pipe burst on Main St [OK]", _device.Run("show"));
			_device.Run("answer OK");
			Assert.DoesNotContain("dialog:", _device.Run("show"));
		}

		/// <summary>The app's own message service, installed in the test's app.</summary>
		public class MessageService : FieldSheet.Droid.Services.PushNotificationsMessageService
		{
		}

		[Activity(MainLauncher = true)]
		public class GreeterActivity : FormsAppCompatActivity
		{
			protected override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);
				Forms.Init(this, savedInstanceState);
				LoadApplication(new Xamarin.Forms.Application { MainPage = new NavigationPage(new GreeterPage()) });
			}
		}

		private class GreeterPage : ContentPage
		{
			public GreeterPage()
			{
				var name = new Entry { StyleId = "name" };
				var status = new Label { StyleId = "status" };
				var greet = new Button { Text = "Greet" };
				greet.Clicked += async (s, e) =>
				{
					status.Text = "waiting";
					await DisplayAlert("Hello", name.Text, "OK");
					status.Text = "answered";
				};
				Content = new StackLayout { Children = { name, greet, status } };
			}
		}
	}
}
