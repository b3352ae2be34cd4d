/*
 * Drives each page through the device's text commands and checks either the screen text the device
 * prints or the model objects behind the page. Every test starts on the home page of one signed-in
 * app, shared through the SignedInPhone class fixture. Its Home call answers open alerts and pops
 * back to the root, so a test may leave a dialog or a pushed page behind. Pages that take a task
 * or work order are pushed with Open and built from the instances DataCache holds, so asserts on
 * those instances see what the page wrote. The Phone collection runs these tests one at a time
 * with the other device tests.
 */
using System.Threading.Tasks;
using FieldSheet.Pages;
using FieldSheet.Services;
using FieldSheet.Utilities;
using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// The pages on the device with the server stand-in's data: each opens, shows what its view
	/// model holds and enforces its rule.
	/// </summary>
	[Collection("Phone")]
	public class PageTests : IClassFixture<SignedInPhone>
	{
		/// <summary>
		/// One app and server serve every test of the class, and nothing resets them, so changes
		/// one test makes to the server's store or the cache remain for later tests.
		/// </summary>
		private readonly SignedInPhone _phone;

		public PageTests(SignedInPhone phone)
		{
			_phone = phone;
			// Runs before each test, because xUnit builds a new instance of the class for every
			// test while the fixture lives on.
			_phone.Home();
		}

		/// <summary>
		/// Returns what the device prints for the command; for show, that is the current screen,
		/// which the asserts search as plain text.
		/// </summary>
		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void HomePageListsTheUsersWorkOrdersAndSearchesThem()
		{
			Assert.Contains("24001 | New | Pothole in eastbound lane", Run("show"));

			Run("tap Search");
			Run("type searchBar hydrant");
			Assert.Contains("list workOrdersListView: 2 rows", Run("show"));

			Run("tap Emergency");
			Assert.Contains("list emergencyWorkOrdersListView: 1 rows", Run("show"));
			// Leaves the search mode, because Home only answers alerts and pops pages and would
			// not undo it for the next test.
			Run("tap All");
			Run("tap Cancel");
		}

		[Fact]
		public void SortListsTheOrdersInTheDirectionThePageNames()
		{
			// The first start sorts by scheduled date, descending: 24010 (12/12) before 24001 (12/01).
			string screen = Run("show");
			// Passes the screen as the failure message, so a failing order prints what the device
			// showed.
			Assert.True(Above(screen, "24010", "24001"), screen);

			Run("tap \"Sort by Scheduled date\"");
			// Changing the sort field keeps the descending direction, so 24010 stays above 24001.
			Run("tap Number");
			screen = Run("show");
			// The label names the current direction, and tapping it flips the direction.
			Assert.Contains("label: Descending (tap)", screen);
			Assert.True(Above(screen, "24010", "24001"), screen);

			Run("tap Descending");
			screen = Run("show");
			Assert.Contains("label: Ascending (tap)", screen);
			Assert.True(Above(screen, "24001", "24010"), screen);
		}

		/// <summary>Whether the home page's list shows the first work order above the second.</summary>
		private static bool Above(string screen, string first, string second)
		{
			// Rows print their number between bars, so searching for "| 24001 |" cannot match
			// inside 24010 or inside a description.
			int firstRow = screen.IndexOf($"| {first} |");
			int secondRow = screen.IndexOf($"| {second} |");
			// A missing row gives false rather than a misleading order, because IndexOf returns -1
			// for it.
			return firstRow >= 0 && secondRow >= 0 && firstRow < secondRow;
		}

		[Fact]
		public void FilterNeedsOneStatus()
		{
			Run("tap ic_filter_white_24dp");
			// After this tap no status is selected, which is the case the Filter button must
			// refuse.
			Run("tap ActiveSelected");
			Run("tap Filter");

			Assert.Contains("alert: At least one Status must be specified.", Run("show"));
		}

		[Fact]
		public void LaborRefusesZeroHours()
		{
			var task = _phone.WorkOrder("24001").Tasks[0];
			// The callback completes at once with null, so the test reads the result from the task
			// itself.
			_phone.Open(() => new AddLaborPage(null, task, entry => Task.FromResult<object>(null)));
			Run("tap employeeDefaultPayInfoEmployeeNameAndNumberLabel");
			Run("row employeeDefaultPayInfosSearchResultsListView Smith");
			Run("type hoursEntry 0");
			Run("tap Submit");

			string screen = Run("show");
			// The label still shows the picked employee after the refused submit, so the pick
			// survives the alert.
			Assert.Contains("label employeeDefaultPayInfoEmployeeNameAndNumberLabel: Smith, John A", screen);
			Assert.Contains("alert: Hours must be greater than 0.", screen);
			// The refusal adds nothing to the task's labor list.
			Assert.Empty(task.LaborEntries);
		}

		[Fact]
		public void LaborAddedOnlineIsUploadedWithItsEmployee()
		{
			var task = _phone.WorkOrder("24003").Tasks[0];
			_phone.Open(() => new AddLaborPage(null, task, entry => Task.FromResult<object>(null)));
			Run("tap employeeDefaultPayInfoEmployeeNameAndNumberLabel");
			Run("row employeeDefaultPayInfosSearchResultsListView Smith");
			Run("type hoursEntry 2");
			Run("tap Submit");

			// A successful submit pops back to the home page.
			Assert.Contains("(HomePage)", Run("show"));
			var entry = Assert.Single(task.LaborEntries);
			Assert.Equal("1001", entry.EmployeeNumber);
			// The app is signed in, so the entry is sent at once and marked as saved rather than
			// left for upload.
			Assert.True(entry.IsSavedToServer);
		}

		[Fact]
		public void EquipmentNeedsDepartmentTypeEquipmentAndRate()
		{
			var task = _phone.WorkOrder("24001").Tasks[0];
			_phone.Open(() => new AddEquipmentPage(null, task, entry => Task.FromResult<object>(null)));
			Run("tap Add");
			Assert.Contains("alert: Required fields: Department, Type, Equipment, Rate", Run("show"));

			Run("answer OK");
			Run("pick departmentPicker STR • Streets");
			// Choosing a department fills the asset class picker, and its only class is
			// preselected.
			Assert.Contains("picker assetClassPicker: \"TRK • Trucks\" of [TRK • Trucks]", Run("show"));
		}

		[Fact]
		public void InventoryNeedsItemAndLocation()
		{
			var task = _phone.WorkOrder("24001").Tasks[0];
			_phone.Open(() => new AddInventoryPage(null, task, added => Task.FromResult<object>(null)));
			// The location picker starts empty even though there are locations to choose, so Add
			// must refuse it.
			Assert.Contains("picker locationPicker: \"\" of [Main warehouse, Truck 1]", Run("show"));
			Run("tap Add");

			Assert.Contains("alert: Required fields: Item, Location", Run("show"));
		}

		[Fact]
		public void SupplyNeedsDescriptionCostAndQuantity()
		{
			var task = _phone.WorkOrder("24001").Tasks[0];
			_phone.Open(() => new AddSupplyPage(null, task, entry => Task.FromResult<object>(null)));
			Run("tap vendorPseudoPickerLabel");
			Run("row vendorsSearchResultsListView Acme");
			// Submits with a vendor but with no description, cost or quantity: the alert lists
			// empty text fields separately from numbers that must be above zero.
			Run("tap Submit");

			string screen = Run("show");
			Assert.Contains("label vendorPseudoPickerLabel: ACME • Acme Supply", screen);
			Assert.Contains("Required fields: Description", screen);
			Assert.Contains("Must be greater than 0: Cost, Quantity", screen);
		}

		[Fact]
		public void NewWorkOrderNeedsDescriptionAndActivity()
		{
			Run("tap Add"); // the home page's floating add button, by its icon
			// The first Add opened the new work order page; this is that page's own Add button,
			// pressed with nothing filled in.
			Run("tap Add");
			Assert.Contains("alert: Required fields: Description, Activity", Run("show"));

			Run("answer OK");
			Run("type descriptionEditor Fallen tree");
			Run("pick activityPicker POTH • Pothole repair");
			Run("tap Add");
			Assert.Contains("alert: Work Order 24013 added.", Run("show"));
		}

		[Fact]
		public void FinalReadCompletionAsksWhetherToPostTheRead()
		{
			var workOrder = _phone.WorkOrder("24009");
			// Index 0 picks the work order's first service info, the same one that Items[0] checks
			// below.
			_phone.Open(() => new UBMeterDetailsPage(true, workOrder, 0));
			Run("tap Submit");
			Assert.Contains("alert: Required field: \"Post this meter's read?\"", Run("show"));

			Run("answer OK");
			// Answering the question with Yes sets DoPostReadToServer on that service info's meter
			// read.
			Run("tap Yes");
			Assert.True(workOrder.UBWorkOrderServiceInfos.Items[0].ReadWorkOrderServiceMeter.DoPostReadToServer);
		}

		[Fact]
		public void DemandLeftEmptyReadsZero()
		{
			// Enables demand on the server's copy, then refreshes the list so that the app reads
			// the changed meter before opening 24010.
			_phone.Store.FindWorkOrder("24010").UBServiceInfos[0].ReadServiceMeter.UBMeter.IsCumulativeDemandMeterEnabled = true;
			Run("refresh workOrdersListView");
			Run("row workOrdersListView 24010");
			Run("tap \"Add Meter Read\"");
			// Focusing the field clears its zero; leaving it empty is a reading of zero.
			Run("type Demand \"\"");
			Assert.Contains("entry \"Demand\": \"0.0000\"", Run("show"));
		}

		[Fact]
		public void MeterAssignedToANewConnectionReachesTheServer()
		{
			Run("row workOrdersListView 24011");
			Run("tap \"Add Meter Read\"");
			Run("tap \"Assign meter\"");
			Run("row searchResultsListView W-20001");
			Assert.Contains("label: New meter W-20001", Run("show"));

			// Submitting sends the assigned meter, so the server's record carries the serial
			// number and dial count of the pick.
			Run("tap Submit");
			var meter = _phone.Store.FindWorkOrder("24011").UBServiceInfos[0].ReadWorkOrderServiceMeter.UBMeter;
			Assert.Equal("W-20001", meter.SerialNumber);
			Assert.Equal(4, meter.NumberOfDials);
		}

		[Fact]
		public void AssigneeSearchNarrowsTheEmployeesAndHandsBackThePick()
		{
			// Stays 0 unless the callback runs, so the final assert also proves that the pick was
			// handed back.
			int picked = 0;
			_phone.Open(() => new AssigneeSearchPage(new TaskCompletionSource<bool>(), AssigneeSearchUtilities.AssigneeTypeEnum.Employee,
				_phone.WorkOrder("24001").ServicingDepartmentCode, (cancelled, id) => { picked = id; return Task.FromResult<object>(null); }));
			Run("type assigneeSearchBar mi");
			Assert.Contains("list employeeSearchResultsListView: 1 rows", Run("show"));

			Run("row employeeSearchResultsListView Smith");
			Assert.Equal(101, picked);
		}
	}
}
