using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// A new work order on the device whose activity has a required custom field (the seed's
	/// SIGN_SIZE of SIGN • Sign replacement): the page shows the field, keeps the activity and its
	/// value when a change of activity is declined, refuses it empty and sends its value with the
	/// work order, which then has nothing pending.
	/// </summary>
	[Collection("Phone")]
	public class NewWorkOrderCustomDataTests : IClassFixture<SignedInPhone>
	{
		private readonly SignedInPhone _phone;

		public NewWorkOrderCustomDataTests(SignedInPhone phone)
		{
			_phone = phone;
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void RequiredCustomFieldIsRefusedEmptyAndItsValueReachesTheServer()
		{
			Run("tap Add"); // the home page's floating add button, by its icon
			Run("type descriptionEditor \"Bent speed limit sign\"");
			Run("pick activityPicker \"SIGN • Sign replacement\"");
			Assert.Contains("entry \"Sign size\": \"\"", Run("show"));

			Run("type \"Sign size\" \"30 in\"");
			Run("pick activityPicker \"POTH • Pothole repair\"");
			Run("answer No");
			string kept = Run("show");
			Assert.Contains("picker activityPicker: \"SIGN • Sign replacement\"", kept);
			Assert.Contains("entry \"Sign size\": \"30 in\"", kept);

			Run("type \"Sign size\" \"\"");
			Run("tap Add");
			Assert.Contains("alert: All required Custom Data fields must have values", Run("show"));

			Run("answer OK");
			Run("type \"Sign size\" \"30 in\"");
			Run("tap Add");
			Assert.Contains("alert: Work Order 24013 added.", Run("show"));
			var customData = Assert.Single(_phone.Store.FindWorkOrder("24013").CustomDataActivities);
			Assert.Equal("SIGN_SIZE", customData.CustomFieldName);
			Assert.Equal("30 in", customData.StringValue);
			// The server's copy replaces the local one: nothing is left to upload.
			Run("answer OK");
			Run("tap ic_more_vert_white_24dp.png");
			Run("answer \"Pending Offline Activity\"");
			Assert.Contains("There are no new or modified work orders pending upload.", Run("show"));
		}
	}
}
