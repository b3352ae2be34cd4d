extern alias server;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Android.Host;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Tests.IxroliaXamarin;
using SQLite;
using GalrotiaServer = server::GalrotiaMobileServer.GalrotiaServer;
using Store = server::GalrotiaMobileServer.Store;

namespace FieldSheet.Tests.Services
{
	/// <summary>
	/// The app on a fresh phone with an empty local database, signed in as jsmith with a password
	/// (the settings name a server before 2018.3) to the server stand-in started in this process.
	/// </summary>
	public sealed class AppServer : IDisposable
	{
		private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "services-test-" + Guid.NewGuid().ToString("N"));
		private readonly SQLiteConnection _connection;

		public GalrotiaServer Server { get; }
		public string Url { get; }

		public AppServer()
		{
			TestPlatform.Init();
			Phone.Reset(_dataFolder, typeof(FieldSheetApp).Assembly);
			FieldSheetApp.InitializeSettings();
			FreshCache();

			Server = new GalrotiaServer(Store.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.json")))
			{
				Version = "2018.1",
				BuildDate = new DateTime(2018, 3, 1)
			};
			int port = StartOnFreePort(Server);

			Url = $"http://127.0.0.1:{port}/WorkOrderService.svc";
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey, Url);
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY, 2018.1f);
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY, Server.BuildDate);
			WorkOrderProvider.Url = Url;
			WorkOrderProvider.Username = "jsmith";
			WorkOrderProvider.Password = "field123";
			FieldSheetApp.IsLoggedIn = true;

			_connection = new SQLiteConnection(Path.Combine(_dataFolder, "FieldSheet.db3"));
			DbManager.Initialize(_connection);
		}

		/// <summary>Starts the server stand-in on a free loopback port and returns the port.</summary>
		internal static int StartOnFreePort(GalrotiaServer server)
		{
			RunEnd.Watch();
			var freePort = new TcpListener(IPAddress.Loopback, 0);
			freePort.Start();
			int port = ((IPEndPoint)freePort.LocalEndpoint).Port;
			freePort.Stop();
			server.Start(port);
			return port;
		}

		/// <summary>
		/// The server's work order of that number, as the app reads it.
		/// </summary>
		public static async System.Threading.Tasks.Task<WorkOrder> Load(string number)
		{
			var workOrders = await WorkOrderProvider.GetWorkOrdersDeep(number, DateTime.MinValue, DateTime.MinValue, new List<string>(), true, "", "", false, "", "", 1);
			return workOrders.Single();
		}

		/// <summary>
		/// The app's cache as a new start of the app finds it (the tests share one process).
		/// </summary>
		public static void FreshCache()
		{
			if (FieldSheetApp.FieldSheetSettings == null)
			{
				return; // the app has not started in this process yet: its cache doesn't exist
			}
			DataCache.WorkOrders = new System.Collections.ObjectModel.ObservableCollection<WorkOrder>();
			DataCache._cacheRefreshInfosByTableName = new Dictionary<string, CacheRefreshInfo>();
		}

		public void Dispose()
		{
			// A refresh saves the work orders in the background without waiting: the save ends
			// before the database closes (work order writes hold the connection's lock).
			UiLoop.WaitForBackgroundWork(TimeSpan.FromSeconds(60));
			FieldSheetApp.IsLoggedIn = false;
			Server.Stop();
			lock (_connection)
			{
				_connection.Close();
			}
			Directory.Delete(_dataFolder, true);
		}
	}
}
