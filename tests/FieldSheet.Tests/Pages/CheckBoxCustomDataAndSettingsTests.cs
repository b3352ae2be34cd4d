/*
 * Drives the app on the device through one SignedInPhone shared by every test in the class,
 * comparing "show" output with the fake server's Store. Tests share the server state and settings
 * that earlier tests changed. Run is a short form for sending one device command.
 */
extern alias server;
using Xunit;
using Store = server::GalrotiaMobileServer.Store;
using WorkOrderCustomCodeGlobalDTO = server::FieldSheet.Droid.GalrotiaMobileWorkOrderService.WorkOrderCustomCodeGlobalDTO;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// On the device signed in to a 2018.2 server: a checklist item's check box (servers before
	/// 2019.1), a work order's custom data saved from its details page and the app's settings.
	/// </summary>
	[Collection("Phone")]
	public class CheckBoxCustomDataAndSettingsTests : IClassFixture<SignedInPhone>
	{
		private readonly SignedInPhone _phone;

		public CheckBoxCustomDataAndSettingsTests(SignedInPhone phone)
		{
			_phone = phone;
			// The phone fixture outlives each test, so every test begins back on the home page.
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void CheckBoxTickedAndClearedReachesTheServer()
		{
			// This item is held before the taps, and its CompletedStatus is read after each tap to
			// see what the app sent.
			var item = _phone.Store.FindWorkOrder("24001").Tasks[0].ChecklistItems[1];
			Run("row workOrdersListView 24001");
			Run("tap fab");
			Run("tap Checklists");
			Run("tap \"Compact the patch\" in checklistListViewCheckboxes 1");
			// Captured between the two taps so the ticked state can be checked, while the second
			// tap clears the box again and leaves the item as it was for other tests.
			string ticked = Run("show");
			string serverTicked = item.CompletedStatus;
			Run("tap \"Compact the patch\" in checklistListViewCheckboxes 1");

			Assert.Contains("1: [x] | Compact the patch", ticked);
			Assert.Equal("PASS", serverTicked);
			Assert.Contains("1: [ ] | Compact the patch", Run("show"));
			Assert.Equal("INCOMPLETE", item.CompletedStatus);
		}

		[Fact]
		public void CustomDataSavedOnTheDetailsPageIsReadBackFromTheServer()
		{
			Run("row workOrdersListView 24002");
			Run("pick Weather \"(DRY) Dry\"");
			Run("tap \"Save Custom Data\"");
			// Read from the server store after the save; the asserts below check what the server
			// received.
			var workOrder = _phone.Store.FindWorkOrder("24002");
			Run("back");
			Run("refresh workOrdersListView");
			Run("row workOrdersListView 24002");

			Assert.Contains("picker \"Weather\": \"(DRY) Dry\"", Run("show"));
			// Exactly one global custom value is stored, holding code id 1 for the picked weather.
			var weather = Assert.Single(workOrder.CustomDataGlobals);
			Assert.Equal(1, weather.CustomCodeId);
			// The fields left as they were go with it: the server keeps only what it is sent.
			Assert.Equal("30 in", Assert.Single(workOrder.CustomDataActivities).StringValue);
		}

		[Fact]
		public void CustomCodeIsSentByItsIdAndAFieldClearedOfflineCanBeFilledAgain()
		{
			// The third code of the field has the id 7.
			_phone.Store.CustomCodeGlobals.Add(Store.Specified(new WorkOrderCustomCodeGlobalDTO { Id = 7, CustomFieldName = "WEATHER", Description = "Snow", StringValue = "SNOW" }));
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer \"Refresh non-Work Order data\"");
			Run("row workOrdersListView 24001");
			Run("pick Weather \"(SNOW) Snow\"");
			Run("tap \"Save Custom Data\"");
			int sent = Assert.Single(_phone.Store.FindWorkOrder("24001").CustomDataGlobals).CustomCodeId;
			// While offline, clearing the field and saving raises an alert that is answered OK.
			// Reopening the order checks that the cleared picker still offers every code,
			// including the one just added.
			Run("network off");
			Run("pick Weather \"\"");
			Run("tap \"Save Custom Data\"");
			Run("answer OK");
			Run("back");
			Run("row workOrdersListView 24001");
			string reopened = Run("show");
			Run("network on");

			Assert.Equal(7, sent);
			Assert.Contains("picker \"Weather\": \"\" of [, (DRY) Dry, (RAIN) Rain, (SNOW) Snow]", reopened);
		}

		[Fact]
		public void MaximumWorkOrdersAndFontSizeAreKeptAfterARestartAndTheMaximumBoundsTheList()
		{
			// Active and inactive orders: the server holds 12.
			Run("tap ic_filter_white_24dp");
			Run("tap InactiveSelected");
			Run("tap Filter");
			string all = Run("show");
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer Settings");
			Run("slide \"Maximum Work Orders to Display\" 10");
			Run("slide \"Font Size\" 14");
			Run("tap Save");
			string bounded = Run("show");
			// After a restart and a new sign-in, the list must still be bounded, which shows the
			// maximum is read from stored settings.
			_phone.Restart();
			Run("type Username jsmith");
			Run("type Password field123");
			Run("tap Login");
			string restarted = Run("show");
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer Settings");
			string settings = Run("show");

			Assert.Contains("list workOrdersListView: 12 rows", all);
			Assert.Contains("list workOrdersListView: 10 rows", bounded);
			Assert.Contains("list workOrdersListView: 10 rows", restarted);
			// The values are checked together with each slider's range of 10-300 and 9-15.
			Assert.Contains("slider \"Maximum Work Orders to Display\": 10 (10-300)", settings);
			Assert.Contains("slider \"Font Size\": 14 (9-15)", settings);
		}
	}
}
