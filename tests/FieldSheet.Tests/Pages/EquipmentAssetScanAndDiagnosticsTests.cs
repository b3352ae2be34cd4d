/*
 * Drives three flows on the phone shared from the IxroliaID fixture, signed in to a 2020.4 server:
 * equipment usage on a work order, asset scans on a new work order, and the Settings and
 * Diagnostics pages. The constructor sends the phone back to the home page before each test. Each
 * test captures screens into locals as it goes, asserts on them at the end, and checks the
 * server's store where data is uploaded.
 */
using System.Linq;
using FieldSheet.Tests.Auth;
using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// On the device after an IxroliaID sign-in to a 2020.4 server: adding equipment usage, the
	/// asset scan on a new work order and the diagnostics page with
	/// the app's version on the Settings page on the way.
	/// </summary>
	[Collection("Phone")]
	public class EquipmentAssetScanAndDiagnosticsTests : IClassFixture<IxroliaIdOnDeviceTests.SignedInThroughIxroliaId>
	{
		private readonly SignedInPhone _phone;

		public EquipmentAssetScanAndDiagnosticsTests(IxroliaIdOnDeviceTests.SignedInThroughIxroliaId fixture)
		{
			_phone = fixture.Phone;
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void EquipmentOfADepartmentWithOneTypeIsAddedAndUploaded()
		{
			Run("row workOrdersListView 24002");
			Run("tap fab");
			Run("tap Equipment");
			Run("tap AddItemStackLayout");
			Run("pick departmentPicker \"STR • Streets\"");
			// Captured right after the department pick, before the equipment picker opens, to see
			// the type chosen for the user.
			string type = Run("show");
			Run("tap equipmentPseudoPickerLabel");
			Run("row equipmentAssetsSearchResultsListView TRK-12");
			Run("pick ratePicker \"TRK-HR • Truck, hourly\"");
			Run("type quantityEntry 3");
			Run("tap Add");

			// The department's lone type is selected for the user, and the picker shows it.
			Assert.Contains("picker assetClassPicker: \"TRK • Trucks\" of [TRK • Trucks]", type);
			Assert.Contains("(WorkOrderDetailsPage)", Run("show"));
			Assert.Contains(_phone.Store.FindWorkOrder("24002").Tasks[0].EquipmentEntries,
				entry => entry.EquipmentCode == "TRK-12" && entry.RateCode == "TRK-HR" && entry.Quantity == 3);
		}

		[Fact]
		public void ScannedAssetLinkIsLookedUpOnTheServer()
		{
			Run("tap Add"); // the home page's floating add button
			Run("tap ic_barcode_scan_grey600_24dp.png");
			// The first link's asset code is expected to be refused with an alert naming HYD-0999.
			Run("scan com.renvanor.fieldsheet://localhost?action=createWorkOrder&assetId=1099&assetCode=HYD-0999&assetDescription=Old%20hydrant");
			string unknown = Run("show");
			// The alert is dismissed so the second scan runs on the same new work order page.
			Run("answer OK");
			Run("tap ic_barcode_scan_grey600_24dp.png");
			Run("scan com.renvanor.fieldsheet://localhost?action=createWorkOrder&assetId=1003&assetCode=HYD-0417&assetDescription=Hydrant%20at%205th%20and%20Pine");
			string known = Run("show");
			Run("type descriptionEditor \"Hydrant leaking\"");
			Run("pick activityPicker \"POTH • Pothole repair\"");
			Run("tap Add");

			Assert.Contains("alert: No asset found for HYD-0999", unknown);
			Assert.Contains("label: HYD-0417 • Hydrant at 5th and Pine (tap)", known);
			Assert.Contains("alert: Work Order", Run("show"));
			// Single throws if no work order, or more than one, has this description, so a
			// duplicate upload fails too.
			Assert.Equal(1003, _phone.Store.WorkOrders.Single(workOrder => workOrder.Description == "Hydrant leaking").Tasks[0].Asset.Id);
		}

		[Fact]
		public void DiagnosticsShowTheUBTestOfTheSignedInServer()
		{
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer Settings");
			string settings = Run("show");
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer Diagnostics");
			string diagnostics = Run("show");

			// Line endings are normalised so these multi-line expectations hold on either kind.
			Assert.Contains("label: App:\nlabel: 1.0 (1)\n", settings.Replace("\r\n", "\n"));
			// The UB test error label is expected to be followed directly by the next label, so it
			// shows no error text.
			Assert.Contains("label: is UB enabled?:\nlabel: True\nlabel: is UB enabled test error:\nlabel: Last non-work order data refresh error:",
				diagnostics.Replace("\r\n", "\n"));
		}
	}
}
