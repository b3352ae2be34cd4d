/*
 * Drives a work order's checklist on the device and checks both the screen and the server's store.
 * All tests share one phone from the class fixture, which is signed in to a 2019.1 server. Each
 * test begins with the constructor sending that phone back to the home page. Row picks one line of
 * a captured screen for an item, and ServerStatus reads that item's status on the server by index
 * in the first task of 24001.
 */
using System;
using System.Linq;
using Xunit;

namespace FieldSheet.Tests.Pages
{
	/// <summary>
	/// A work order's checklist on the device signed in to a 2019.1 server, where each item has
	/// Pass, Fail and N/A and a comment.
	/// </summary>
	[Collection("Phone")]
	public class ChecklistTests : IClassFixture<ChecklistTests.SignedInTo2019>
	{
		private readonly SignedInPhone _phone;

		public ChecklistTests(SignedInTo2019 fixture)
		{
			_phone = fixture.Phone;
			// xUnit builds the class once per test, so each test starts from the home page with
			// any alert answered, whatever page the last test left open.
			_phone.Home();
		}

		private string Run(string command)
		{
			return _phone.Device.Run(command);
		}

		/// <summary>The row of the checklist that <paramref name="screen"/> shows for that item.</summary>
		private static string Row(string screen, string item)
		{
			// Line endings are normalised before the split; Single throws when no line or more
			// than one line holds ": item |", so a missing or duplicated row fails the test.
			return screen.Replace("\r\n", "\n").Split('\n').Single(line => line.Contains($": {item} |"));
		}

		private string ServerStatus(int item)
		{
			return _phone.Store.FindWorkOrder("24001").Tasks[0].ChecklistItems[item].CompletedStatus;
		}

		[Fact]
		public void PassAndFailReachTheServerAndATapOnTheChosenOneClearsIt()
		{
			Run("row workOrdersListView 24001");
			Run("tap fab");
			Run("tap Checklists");
			Run("tap Pass in checklistListViewRadioButtons 0");
			Run("tap Fail in checklistListViewRadioButtons 1");
			string chosen = Run("show");
			// Read before the second tap on Fail, so these hold what the first two taps sent.
			string[] serverChosen = { ServerStatus(0), ServerStatus(1) };
			// A second tap on the chosen button clears it, and the server's status goes back to
			// "INCOMPLETE".
			Run("tap Fail in checklistListViewRadioButtons 1");

			Assert.Contains("(o) Pass | ( ) Fail | ( ) N/A", Row(chosen, "Cone off the lane"));
			Assert.Contains("( ) Pass | (o) Fail | ( ) N/A", Row(chosen, "Compact the patch"));
			Assert.Equal(new[] { "PASS", "FAIL" }, serverChosen);
			Assert.Contains("( ) Pass | ( ) Fail | ( ) N/A", Row(Run("show"), "Compact the patch"));
			Assert.Equal("INCOMPLETE", ServerStatus(1));
		}

		[Fact]
		public void ItemCommentReachesTheServer()
		{
			Run("row workOrdersListView 24001");
			Run("tap fab");
			Run("tap Checklists");
			Run("tap ic_edit_black_24dp.png in checklistListViewRadioButtons 1");
			Run("type CommentEditor \"Patch is 3 in deep\"");
			Run("tap Add");

			Assert.Contains("Compact the patch | Patch is 3 in deep |", Row(Run("show"), "Compact the patch"));
			Assert.Equal("Patch is 3 in deep", _phone.Store.FindWorkOrder("24001").Tasks[0].ChecklistItems[1].Comment);
		}

		[Fact]
		public void AnItemWithAServerCommentChangedOfflineAndBackIsNotPending()
		{
			// The server's copy gets a comment and the list is refreshed, so the item carries that
			// comment before it changes offline.
			_phone.Store.FindWorkOrder("24001").Tasks[0].ChecklistItems[0].Comment = "Lane 2 only";
			Run("refresh workOrdersListView");
			Run("row workOrdersListView 24001");
			Run("tap fab");
			Run("tap Checklists");
			Run("network off");
			try
			{
				// Pass is tapped twice offline, answering each alert: set and then cleared, the
				// item ends as the server holds it.
				Run("tap Pass in checklistListViewRadioButtons 0");
				Run("answer OK");
				Run("tap Pass in checklistListViewRadioButtons 0");
				Run("answer OK");
				Run("back");
				Run("tap ic_more_vert_white_24dp.png");
				Run("answer \"Pending Offline Activity\"");
				string pending = Run("show");

				Assert.Contains("Pending Offline Activity", pending);
				Assert.DoesNotContain("Change Checklist Item", pending);
			}
			finally
			{
				// Turns the network back on even when an assert fails, so later tests on the
				// shared phone run online.
				Run("network on");
			}
		}

		/// <summary>The phone signed in through IxroliaID to a 2019.1 server.</summary>
		public sealed class SignedInTo2019 : IDisposable
		{
			public SignedInPhone Phone { get; } = new SignedInPhone("2019.1", new DateTime(2019, 6, 1));

			public void Dispose()
			{
				Phone.Dispose();
			}
		}
	}
}
