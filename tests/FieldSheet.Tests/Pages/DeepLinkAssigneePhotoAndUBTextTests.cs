/*
 * Sends device commands to one SignedInPhone shared by every test in the class, then compares the
 * screen text and the fake server's Store after each flow. The constructor returns to the home
 * page before each test. The photo test adds two attachments straight into the store before
 * opening the order, so the app gets them from the server.
 */
extern alias server;
using System;
using System.Linq;
using Xunit;
using StoredAttachment = server::GalrotiaMobileServer.StoredAttachment;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// On the device signed in to a 2018.2 server: a deep link to create a work order for an asset,
	/// reassigning a work order and assigning it to oneself, viewing and deleting a photo, and a
	/// utility-billing order's comments and note.
	/// </summary>
	[Collection("Phone")]
	public class DeepLinkAssigneePhotoAndUBTextTests : IClassFixture<SignedInPhone>
	{
		private readonly SignedInPhone _phone;

		public DeepLinkAssigneePhotoAndUBTextTests(SignedInPhone phone)
		{
			_phone = phone;
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		[Fact]
		public void DeepLinkOpensANewWorkOrderForItsAssetOrSaysTheAssetIsUnknown()
		{
			// The asset id decides the outcome. A known id opens the add page with the asset
			// filled in; an unknown one still opens the page, with an alert naming the asset code
			// from the link.
			Run("open \"com.renvanor.fieldsheet://localhost?action=createWorkOrder&assetId=1003&assetCode=HYD-0417&assetDescription=Hydrant%20at%205th%20and%20Pine\"");
			string known = Run("show");
			// Cancel closes the first add page before the second link is opened.
			Run("tap Cancel");
			Run("open \"com.renvanor.fieldsheet://localhost?action=createWorkOrder&assetId=9999&assetCode=HYD-0417&assetDescription=Hydrant%20at%205th%20and%20Pine\"");
			string unknown = Run("show");

			Assert.Contains("(AddWorkOrderPage)", known);
			Assert.Contains("label: HYD-0417 • Hydrant at 5th and Pine (tap)", known);
			Assert.DoesNotContain("alert:", known);
			Assert.Contains("(AddWorkOrderPage)", unknown);
			Assert.Contains("alert: No asset found for HYD-0417", unknown);
		}

		[Fact]
		public void ReassignedAndThenSelfAssignedWorkOrderReachesTheServer()
		{
			Run("row workOrdersListView 24001");
			Run("tap editButton");
			Run("answer \"Update Assignee\"");
			Run("pick assigneeTypePickerLabel Employee");
			Run("tap assigneePseudoPickerLabel");
			Run("row employeeSearchResultsListView Lee");
			Run("tap Submit");
			Run("answer Yes");
			string reassigned = Run("show");
			// Read between the two updates, so both the reassignment and the later self-assignment
			// are checked against the server.
			int? serverAfterReassign = _phone.Store.FindWorkOrder("24001").AssignedEmployee?.Id;
			// The order is no longer the user's, and he works for its servicing department.
			Run("tap editButton");
			Run("answer \"Assign to me\"");
			Run("answer Yes");

			Assert.Contains("label: Dave Lee", reassigned);
			Assert.Equal(103, serverAfterReassign);
			Assert.Contains("label: John Smith", Run("show"));
			Assert.Equal(101, _phone.Store.FindWorkOrder("24001").AssignedEmployee?.Id);
		}

		[Fact]
		public void PhotoOpenedAndDeletedIsTheOneGoneFromTheServer()
		{
			var workOrder = _phone.Store.FindWorkOrder("24002");
			var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 };
			// The two attachments differ in name and add date. The app labels photos by date, and
			// that label is how the test picks the one to open.
			_phone.Store.Attachments.Add(new StoredAttachment { WorkOrderId = workOrder.Id, Serial = _phone.Store.NewId().ToString(), Document = "before.jpg", AddDate = new DateTime(2026, 11, 2), Content = jpeg });
			_phone.Store.Attachments.Add(new StoredAttachment { WorkOrderId = workOrder.Id, Serial = _phone.Store.NewId().ToString(), Document = "after.jpg", AddDate = new DateTime(2026, 11, 5), Content = jpeg });
			Run("row workOrdersListView 24002");
			Run("tap fab");
			Run("tap Photos");
			string photos = Run("show");
			// The preview shows the first photo on opening the tab; the second, swiped to, opens with a tap.
			Run("tap 11/05/2026");
			string opened = Run("show");
			Run("tap ic_delete_white_24dp.png");
			Run("answer Yes");
			string afterDelete = Run("show");

			Assert.Contains("label: 11/02/2026", photos);
			Assert.Contains("label: 11/05/2026", photos);
			Assert.Contains("(ImagePage)", opened);
			Assert.DoesNotContain("11/05/2026", afterDelete);
			Assert.Contains("label: 11/02/2026", afterDelete);
			// The server must keep exactly one document for this order: the first photo.
			Assert.Equal(new[] { "before.jpg" }, _phone.Store.Attachments.Where(a => a.WorkOrderId == workOrder.Id).Select(a => a.Document));
		}

		[Fact]
		public void UBCommentCutToSixtyCharactersAndNoteReachTheServer()
		{
			// Longer than 60 characters, so the comment shown and saved must be its first 60
			// characters.
			const string comment = "Tenant moved out on Friday; the key is with the manager at 42 Lake St, unit 1";
			Run("row workOrdersListView 24009");
			Run("tap \"Update Comments\"");
			Run($"type Comment1Editor \"{comment}\"");
			Run("tap Update");
			Run("tap \"Edit Note\"");
			Run("type NoteEditor \"Gate code 4711, dog is friendly\"");
			Run("tap Update");

			string details = Run("show");
			Assert.Contains("(WorkOrderDetailsPage)", details);
			// Line endings are normalized so the trailing newline proves the label ends at the
			// cut.
			Assert.Contains($"label: {comment.Substring(0, 60)}\n", details.Replace("\r\n", "\n"));
			Assert.Contains("label: Gate code 4711, dog is friendly", details);
			var workOrder = _phone.Store.FindWorkOrder("24009");
			Assert.Equal(comment.Substring(0, 60), workOrder.UBComments.Comment1);
			Assert.Equal("Gate code 4711, dog is friendly", workOrder.UBNote.Text);
		}
	}
}
