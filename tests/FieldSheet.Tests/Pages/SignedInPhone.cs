extern alias server;
using System;
using System.IO;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using Xamarin.Forms;
using GalrotiaServer = server::GalrotiaMobileServer.GalrotiaServer;
using Store = server::GalrotiaMobileServer.Store;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// The app on the text-screen device, signed in as jsmith to the server stand-in started in this
	/// process, its home page listing his work orders: with a password (a server before 2018.3), or
	/// through IxroliaID in the device's browser.
	/// </summary>
	public sealed class SignedInPhone : IDisposable
	{
		private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "pages-test-" + Guid.NewGuid().ToString("N"));
		private readonly GalrotiaServer _server;

		public TextDevice.Device Device { get; private set; }

		/// <summary>The server's data, as the server holds it.</summary>
		public Store Store => _server.Store;

		public GalrotiaServer Server => _server;

		public SignedInPhone() : this("2018.2", new DateTime(2018, 6, 1))
		{
		}

		internal SignedInPhone(string version, DateTime buildDate)
		{
			_server = new GalrotiaServer(Store.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.json")))
			{
				Version = version,
				BuildDate = buildDate
			};
			int port = Services.AppServer.StartOnFreePort(_server);

			Start();
			// The page completes the address and tests it when the entry loses focus: the save
			// asks nothing.
			Device.Run($"type urlEntry http://127.0.0.1:{port}");
			Device.Run("tap SAVE");
			if (float.Parse(version, System.Globalization.CultureInfo.InvariantCulture) >= GalrotiaServer.SignInMinimumVersion)
			{
				// The provider signs the configured user (jsmith) in and redirects back to the app.
				Device.Run("tap Login");
				Device.Run("browse");
				return;
			}
			Device.Run("type Username jsmith");
			Device.Run("type Password field123");
			Device.Run("tap Login");
		}

		/// <summary>
		/// Ends the app and starts it again on the same data folder, as after the phone's restart.
		/// </summary>
		public void Restart()
		{
			Device.Dispose();
			Start();
		}

		private void Start()
		{
			Services.AppServer.FreshCache();
			// A new start of the app reads the sign-in configuration of this server, not the last one's.
			FieldSheet.Services.Auth.IxroliaIdentityProvider.IsInitialized = false;
			FieldSheet.Services.Auth.OidcClientService.AccessToken = null;
			FieldSheet.Services.Auth.OidcClientService.AccessTokenExpiration = DateTime.MinValue;
			// Nor does it know a server's address or a UB test error before its sign-in.
			WorkOrderProvider.Url = null;
			FieldSheetApp.IsUBEnabledTestErrorMessage = null;
			Device = new TextDevice.Device(_dataFolder, typeof(FieldSheetApp).Assembly);
			Device.Start();
		}

		/// <summary>
		/// The signed-in user's work order of that number, as the home page holds it.
		/// </summary>
		public WorkOrder WorkOrder(string number)
		{
			return DataCache.WorkOrders.Single(workOrder => workOrder.Number == number);
		}

		/// <summary>
		/// Opens a page over the home page as the app's own navigation does, and shows the screen.
		/// </summary>
		public string Open(Func<Page> page)
		{
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PushAsync(page()));
			return Device.Run("show");
		}

		/// <summary>
		/// Back to the home page, with any dialog answered.
		/// </summary>
		public void Home()
		{
			// An alert without an OK button stays on screen for the next test to see.
			while (Device.Run("show").Contains("alert:") && Device.Run("answer OK").Length == 0)
			{
			}
			Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.Navigation.PopToRootAsync());
			Device.Run("show");
		}

		public void Dispose()
		{
			Device.Dispose();
			_server.Stop();
			Directory.Delete(_dataFolder, true);
		}
	}
}
