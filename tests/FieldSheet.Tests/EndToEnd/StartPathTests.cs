using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using FieldSheet.Tests.Pages;
using Xunit;

namespace FieldSheet.Tests.EndToEnd
{
	/// <summary>
	/// The app's own start on the device, signed in to the server, through to a work order's
	/// details page; a change made there offline and a work order added offline reach the server by
	/// the upload service's timer, and then leave the Pending Offline Activity list.
	/// </summary>
	[Collection("Phone")]
	public class StartPathTests
	{
		[Fact]
		public void CommentAndWorkOrderAddedOfflineAreUploadedByTheTimerOnceOnline()
		{
			using (var phone = new SignedInPhone())
			{
				Assert.Contains("24002 | In Progress", phone.Device.Run("show"));
				phone.Device.Run("row workOrdersListView 24002");
				Assert.Contains("(WorkOrderDetailsPage)", phone.Device.Run("show"));

				phone.Device.Run("network off");
				phone.Device.Run("tap fab");
				phone.Device.Run("tap Comments");
				phone.Device.Run("tap AddItemStackLayout");
				phone.Device.Run("type CommentEditor Post is leaning");
				phone.Device.Run("tap Add");
				Assert.Contains("alert: No network available.", phone.Device.Run("show"));
				phone.Device.Run("answer OK");

				phone.Device.Run("back");
				phone.Device.Run("tap Add");
				phone.Device.Run("type descriptionEditor Fallen tree");
				phone.Device.Run("pick activityPicker \"POTH • Pothole repair\"");
				phone.Device.Run("tap Add");
				phone.Device.Run("answer OK");
				phone.Device.Run("tap ic_more_vert_white_24dp.png");
				phone.Device.Run("answer \"Pending Offline Activity\"");
				Assert.Contains("| Fallen tree |", phone.Device.Run("show"));
				phone.Device.Run("network on");

				// The service's timer fires once a minute.
				var clock = Stopwatch.StartNew();
				while (!(phone.Store.FindWorkOrder("24002").Comments.Any(c => c.Text == "Post is leaning") && phone.Store.WorkOrders.Any(wo => wo.Description == "Fallen tree"))
					&& clock.Elapsed < TimeSpan.FromSeconds(75))
				{
					Thread.Sleep(1000);
					phone.Device.Run("show");
				}
				Assert.Contains(phone.Store.FindWorkOrder("24002").Comments, c => c.Text == "Post is leaning");
				Assert.Contains(phone.Store.WorkOrders, wo => wo.Description == "Fallen tree");

				// The page reads the pending list as it opens.
				phone.Device.Run("back");
				phone.Device.Run("tap ic_more_vert_white_24dp.png");
				phone.Device.Run("answer \"Pending Offline Activity\"");
				Assert.DoesNotContain("Fallen tree", phone.Device.Run("show"));
			}
		}
	}
}
