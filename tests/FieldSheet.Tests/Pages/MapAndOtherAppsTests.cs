using System.Text.RegularExpressions;
using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// The jobs that hand off to a map or to another app, on the device from the home page: the
	/// work orders on the home map, a work order's map and driving directions, and its asset in
	/// Field Surveyor.
	/// </summary>
	[Collection("Phone")]
	public class MapAndOtherAppsTests : IClassFixture<SignedInPhone>
	{
		private const string FieldSurveyor = "com.renvanor.fieldsurveyor";

		private readonly SignedInPhone _phone;

		public MapAndOtherAppsTests(SignedInPhone phone)
		{
			_phone = phone;
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void HomeMapHasAMarkerPerLocatedOrderAndATappedOneOpensItsOrder()
		{
			// Back from a work order the home page rebuilds its map, before it was ever shown.
			Run("row workOrdersListView 24001");
			Run("back");
			Run("tap ic_map_white_24dp");
			string map = Run("show");
			// 24011 is at 24002's address: repeated taps there cycle through the two (the first tap
			// resizes the map, so the second taps where show then puts the point).
			Run("map " + Regex.Match(map, @"at (-?\d+),(-?\d+): 24011, 24002").Result("$1 $2"));
			string first = Run("show");
			Run("map " + Regex.Match(first, @"at (-?\d+),(-?\d+): 24011, 24002").Result("$1 $2"));
			string selected = Run("show");
			Run("tap selectedWorkOrderStackLayout");
			string details = Run("show");
			Run("back");
			Run("tap ic_view_list_white_24dp");

			// Stored positions (24001, 24003) and addresses the locator finds (24002, 24009, 24011, 24012).
			Assert.Contains("map _mapView: Streets, 6 markers", map);
			Assert.Matches(@"44\.9778,-93\.265 at -?\d+,-?\d+: 24012, 24001", map);
			Assert.Matches(@"44\.976,-93\.268 at -?\d+,-?\d+: 24011, 24002", map);
			Assert.Contains("label: New service connection", first);
			Assert.Contains("label: Replace faded stop sign", selected);
			Assert.Contains("(WorkOrderDetailsPage)", details);
			Assert.Contains("label: 24002", details);
		}

		[Fact]
		public void DetailsMapShowsTheOrderAndDirectionsOpenTheMapsAppAtIt()
		{
			Run("row workOrdersListView 24002");
			Run("tap MapToggleToolbarItem");
			string byAddress = Run("show");
			Run("back");
			Run("row workOrdersListView 24001");
			Run("tap MapToggleToolbarItem");
			string byPosition = Run("show");
			string directions = Run("tap drivingDirectionsFAB");

			// The map fills the page below the toolbar (411 x 651): its marker shows at the centre.
			Assert.Contains("map MapView: Streets, 1 marker\n  44.976,-93.268 at 206,326", byAddress.Replace("\r", ""));
			Assert.Contains("map MapView: Streets, 1 marker\n  44.9778,-93.265 at 206,326", byPosition.Replace("\r", ""));
			Assert.Equal("maps: google.navigation:q=44.9778%2C-93.265&mode=d", directions);
		}

		[Fact]
		public void FieldSurveyorOpensTheStoreUntilInstalledThenTheAssetAfterAskingUntilToldNotTo()
		{
			Run("row workOrdersListView 24001");
			Run("tap CollapsedAssetDetailStackLayout");
			Run("tap \"View in Field Surveyor\"");
			string store = Run("answer Yes");
			Run("back");
			Run("install " + FieldSurveyor);
			Run("tap \"View in Field Surveyor\"");
			string asked = Run("show");
			Run("tap \"Don't ask again\"");
			string launched = Run("tap Yes");
			string again = Run("tap \"View in Field Surveyor\"");

			string link = $"app {FieldSurveyor}: Intent {{ act=android.intent.action.VIEW dat={FieldSurveyor}://localhost/?action=assetDetails&assetId=1001&assetTypeId=1&gisLink=roads%2F1001 pkg={FieldSurveyor}";
			Assert.Equal("browser: https://play.google.com/store/apps/details?id=" + FieldSurveyor, store);
			Assert.Contains("label: Launch the Field Surveyor app to view this asset?", asked);
			Assert.StartsWith(link, launched);
			Assert.StartsWith(link, again);
		}
	}
}
