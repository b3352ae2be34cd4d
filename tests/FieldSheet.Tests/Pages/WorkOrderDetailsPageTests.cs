/*
 * Builds its own server from the seed data, with a second task added to work order 24002, and
 * starts the app through SignedInActivity instead of the sign-in page. Each test therefore begins
 * on the details page of 24002. xUnit constructs the class for each test, so every test gets a
 * fresh server, data folder and device, and Dispose removes them. The static _url carries the
 * server's address to SignedInActivity, which the device creates from its type, so the test cannot
 * pass it any arguments.
 */
extern alias server;
using System;
using System.IO;
using Android.App;
using Android.OS;
using FieldSheet.Services;
using Xunit;
using GalrotiaServer = server::GalrotiaMobileServer.GalrotiaServer;
using Store = server::GalrotiaMobileServer.Store;
using TaskDTO = server::FieldSheet.Droid.GalrotiaMobileWorkOrderService.TaskDTO;
using LaborEntryDTO = server::FieldSheet.Droid.GalrotiaMobileWorkOrderService.LaborEntryDTO;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// The app on the text device, signed in to the server stand-in, opens work order 24002 from
	/// its list. The server's copy of 24002 gets a second task with labor of its own.
	/// </summary>
	[Collection("Phone")]
	public class WorkOrderDetailsPageTests : IDisposable
	{
		/// <summary>
		/// Static because the activity reads it in OnCreate; it must be set before the device
		/// starts.
		/// </summary>
		private static string _url;
		private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "details-test-" + Guid.NewGuid().ToString("N"));
		private readonly GalrotiaServer _server;
		private readonly TextDevice.Device _device;

		public WorkOrderDetailsPageTests()
		{
			// Loaded fresh for each test, so the added task reaches only this test's server.
			var store = Store.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.json"));
			var workOrder = store.FindWorkOrder("24002");
			TaskDTO firstTask = workOrder.Tasks[0];
			var secondTask = new TaskDTO
			{
				Id = store.NewId(), Number = "2", ActivityId = firstTask.ActivityId, ActivityCode = firstTask.ActivityCode,
				ActivityDescription = firstTask.ActivityDescription, Description = "Reset the post",
				LaborEntries = new[] { new LaborEntryDTO { Id = store.NewId(), Date = new DateTime(2026, 12, 5), Quantity = 2, EmployeeFullName = "Maria Garcia" } }
			};
			workOrder.Tasks = new[] { firstTask, secondTask };
			// Runs after the tasks array is replaced, so it sees both tasks.
			Store.Complete(workOrder);

			// A server version before 2018.3 lets the app sign in with the stored user name and
			// password.
			_server = new GalrotiaServer(store) { Version = "2018.1", BuildDate = new DateTime(2018, 3, 1) };
			int port = Services.AppServer.StartOnFreePort(_server);
			// Written before the device starts, because SignedInActivity.OnCreate reads it.
			_url = $"http://127.0.0.1:{port}/WorkOrderService.svc";

			// Clears the cache that an earlier app left in this shared process.
			Services.AppServer.FreshCache();
			_device = new TextDevice.Device(_dataFolder, typeof(SignedInActivity));
			_device.Start();
			// Every test starts with the list row for 24002 already opened.
			_device.Run("row workOrdersListView 24002");
		}

		public void Dispose()
		{
			// Closes the device and stops the server before deleting the folder, so the folder is
			// not in use when it is deleted.
			_device.Dispose();
			_server.Stop();
			Directory.Delete(_dataFolder, true);
		}

		[Fact]
		public void OpensOnTheWorkOrderWithItsNumberStatusAndTasks()
		{
			string screen = _device.Run("show");

			Assert.Contains("(WorkOrderDetailsPage)", screen);
			Assert.Contains("label: 24002", screen);
			Assert.Contains("label: In Progress", screen);
			// The picker lists both tasks, with the seed's first task selected.
			Assert.Contains("picker taskPicker: \"Sign replacement\" of [Sign replacement, Reset the post]", screen);
			Assert.Contains("label: Replace faded stop sign", screen);
		}

		[Fact]
		public void SwitchingTasksAndTabsShowsThatTasksEntries()
		{
			_device.Run("tap fab");
			_device.Run("tap Labor");
			string firstTask = _device.Run("show");
			// Switching the task while a tab is open must redraw that tab's entries for the new
			// task.
			_device.Run("pick taskPicker Reset the post");
			string secondTask = _device.Run("show");
			_device.Run("tap fab");
			_device.Run("tap Supplies");
			string secondTaskSupplies = _device.Run("show");
			_device.Run("pick taskPicker Sign replacement");
			string firstTaskSupplies = _device.Run("show");

			Assert.Contains("label: John Smith", firstTask);
			Assert.DoesNotContain("Maria Garcia", firstTask);
			Assert.Contains("label: Maria Garcia", secondTask);
			Assert.DoesNotContain("John Smith", secondTask);
			// The add row stays on the Labor tab after the switch.
			Assert.Contains("label AddItemLabel: Add Time", secondTask);
			Assert.Contains("label supplyEntriesNoRowsLabel: No supply entries", secondTaskSupplies);
			Assert.Contains("label: Valley Hardware", firstTaskSupplies);
		}

		/// <summary>
		/// The app's own start, on a phone whose settings name the server (before 2018.3, so the
		/// app signs in with the stored user name and password).
		/// </summary>
		[Activity(MainLauncher = true)]
		public class SignedInActivity : FieldSheet.Droid.MainActivity
		{
			protected override void OnCreate(Bundle savedInstanceState)
			{
				// Writes the server address, version and credentials into the settings before
				// base.OnCreate runs the app's start, which then signs in on its own.
				FieldSheetApp.InitializeSettings();
				FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetApp.FieldSheetSettingsKeys.WebServiceURIKey, _url);
				FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY, 2018.1f);
				FieldSheetApp.FieldSheetSettings.SaveUserCredentials("jsmith", "field123");
				base.OnCreate(savedInstanceState);
			}
		}
	}
}
