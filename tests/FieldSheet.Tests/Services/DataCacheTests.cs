/*
 * Exercises DataCache against a new AppServer for each test: xUnit builds the class per test, so
 * every test gets its own data folder, database and server, and Dispose closes them. The tests
 * edit the server's Store directly so that the server and the cache disagree, then refresh or
 * upload and check which copy wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using Xunit;

namespace FieldSheet.Tests.Services
{
	/// <summary>
	/// The app's offline copy of the server's data: refreshes and uploads of pending changes.
	/// </summary>
	public class DataCacheTests : IDisposable
	{
		private readonly AppServer _app = new AppServer();

		public void Dispose()
		{
			_app.Dispose();
		}

		[Fact]
		public async System.Threading.Tasks.Task RefreshKeepsAPendingLocalChangeOverTheServerCopy()
		{
			await DataCache.RefreshWorkOrders();
			WorkOrder pending = DataCache.WorkOrders.Single(wo => wo.Number == "24002");
			// The flag together with the changed status makes 24002 a pending local change.
			pending.IsNeedsUploadCheckingActive = true;
			pending.Status = WorkOrder.StatusEnum.OnHold;
			// Changing both orders on the server lets the test show that a refresh takes the
			// server's edit for 24001 while the pending 24002 keeps its own.
			foreach (var onServer in _app.Server.Store.WorkOrders.Where(wo => wo.Number == "24001" || wo.Number == "24002"))
			{
				onServer.Description = "Changed on the server";
			}

			await DataCache.RefreshWorkOrders();

			// The refresh keeps the same instance rather than swapping in the server's copy.
			Assert.Same(pending, DataCache.WorkOrders.Single(wo => wo.Number == "24002"));
			Assert.Equal(WorkOrder.StatusEnum.OnHold, pending.Status);
			Assert.NotEqual("Changed on the server", pending.Description);
			Assert.Equal("Changed on the server", DataCache.WorkOrders.Single(wo => wo.Number == "24001").Description);
		}

		[Fact]
		public async System.Threading.Tasks.Task ReferenceDataIsFetchedAgainOnlyOnceThirtyMinutesOld()
		{
			await DataCache.RefreshWorkOrderSettings(true, false, true);
			Assert.True(DataCache.WorkOrderSettings.RestrictActivitiesByRequestingDepartment);
			_app.Server.Store.WorkOrderSettings.RestrictActivities = false;

			// Ages the last refresh to 29 minutes, still inside the window, so the cached true
			// remains even though the server changed.
			DataCache._cacheRefreshInfosByTableName["WorkOrderSettings"].LastRefreshDateTime = DateTime.Now.AddMinutes(-29);
			await DataCache.RefreshWorkOrderSettings(true, false, true);
			Assert.True(DataCache.WorkOrderSettings.RestrictActivitiesByRequestingDepartment);

			// At 30 minutes the refresh fetches the settings again, and the server's false
			// arrives.
			DataCache._cacheRefreshInfosByTableName["WorkOrderSettings"].LastRefreshDateTime = DateTime.Now.AddMinutes(-30);
			await DataCache.RefreshWorkOrderSettings(true, false, true);
			Assert.False(DataCache.WorkOrderSettings.RestrictActivitiesByRequestingDepartment);
		}

		[Fact]
		public async System.Threading.Tasks.Task UploadStopsAtTheFirstFailureAndRecordsTheServersAnswer()
		{
			await DataCache.RefreshWorkOrders();
			WorkOrder workOrder = DataCache.WorkOrders.Single(wo => wo.Number == "24001");
			workOrder.IsNeedsUploadCheckingActive = true;
			// A new work order cannot be completed without being worked on first.
			workOrder.Status = WorkOrder.StatusEnum.WorkComplete;
			workOrder.Comments.Add(new WorkOrderComment { Id = "local-1", Text = "Cones out", Date = DateTime.Now, WorkOrder = workOrder });

			// The upload returns false when the server refuses the status change.
			Assert.False(await DataCache.ProcessWorkOrderNeedingUpload(workOrder));

			Assert.Equal(1, workOrder.MobileAppErrorCount);
			Assert.Contains("cannot be moved from status 2 to status 7", workOrder.LastMobileAppError);
			// The comment queued with the refused status was not sent, so the upload stopped at
			// the failure.
			Assert.DoesNotContain(_app.Server.Store.FindWorkOrder("24001").Comments, comment => comment.Text == "Cones out");
		}
	}
}
