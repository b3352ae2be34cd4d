using System;
using Android.Host;
using FieldSheet.Services;
using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// The home page's filter on the device, through a change of user in one run of the app.
	/// </summary>
	[Collection("Phone")]
	public class FilterTests
	{
		[Fact]
		public void AssignedToMeListsTheSignedInUsersOrdersAndKeepsTheAssigneesOfThoseItDrops()
		{
			using (var phone = new SignedInPhone())
			{
				// The assignee lists reach the phone's database in the background after sign-in;
				// the list is then read again with them.
				UiLoop.WaitForBackgroundWork(TimeSpan.FromSeconds(60));
				phone.Device.Run("refresh workOrdersListView");

				phone.Device.Run("tap ic_filter_white_24dp");
				phone.Device.Run("pick assigneeTypePickerLabel \"Assigned to me\"");
				phone.Device.Run("tap Filter");
				string screen = phone.Device.Run("show");
				Assert.Contains("| 24001 |", screen);
				Assert.DoesNotContain("| 24007 |", screen);

				// 24007 left the phone; Acme Paving, its vendor, stays in the list the next start reads.
				UiLoop.WaitForBackgroundWork(TimeSpan.FromSeconds(60));
				Assert.Contains(DbManager.RetrieveVendorAssignees(), vendor => vendor.Number == 7001);

				phone.Device.Run("tap ic_more_vert_white_24dp.png");
				phone.Device.Run("answer \"Log Out\"");
				phone.Device.Run("type Username mgarcia");
				phone.Device.Run("type Password water456");
				phone.Device.Run("tap Login");
				screen = phone.Device.Run("show");
				Assert.Contains("| 24004 |", screen);
				Assert.DoesNotContain("| 24001 |", screen);
			}
		}
	}
}
