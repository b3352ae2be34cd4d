/*
 * Tests the detail view models' rules on work orders loaded from the test server. One test checks
 * that the offered status actions follow the server's next statuses and gain a discard entry while
 * a status change waits for upload. The other checks that a reading below the previous one shows
 * the override picker, and that a valid reading hides it again and resets the chosen reason.
 */
using System;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Tests.Services;
using FieldSheet.ViewModels;
using Xunit;

namespace FieldSheet.Tests.ViewModels
{
	/// <summary>
	/// Rules the work order screens apply, on work orders read from the server.
	/// </summary>
	public class WorkOrderViewModelTests : IDisposable
	{
		private readonly AppServer _app = new AppServer();

		public void Dispose()
		{
			_app.Dispose();
		}

		[Fact]
		public async System.Threading.Tasks.Task StatusActionsAreTheServersNextStatusesAndDiscardWhilePending()
		{
			WorkOrder workOrder = await AppServer.Load("24002");
			var model = new WorkOrderDetailsViewModel { WorkOrder = workOrder };

			Assert.Equal(new[] { "On Hold", "Work Complete", "Canceled" }, model.StatusActions);
			// Action text maps back to the status it sets.
			Assert.Equal(WorkOrder.StatusEnum.WorkComplete, model.GetStatusForActionText("Work Complete"));

			workOrder.IsNeedsUploadCheckingActive = true;
			workOrder.Status = WorkOrder.StatusEnum.OnHold;
			// After the work order is flagged as having an unsent change and its status is
			// changed, rebuilding the actions must add the discard choice.
			model.ResetStatusActions();
			Assert.Contains(model.DiscardPendingStatusChangeActionText, model.StatusActions);
			// Discard maps to NullStatus, not to a real status.
			Assert.Equal(WorkOrder.StatusEnum.NullStatus, model.GetStatusForActionText(model.DiscardPendingStatusChangeActionText));
		}

		[Fact]
		public async System.Threading.Tasks.Task ReadingBelowThePreviousOneNeedsAnOverrideReason()
		{
			WorkOrder workOrder = await AppServer.Load("24009");
			var model = new UBMeterDetailsViewModel(false, workOrder, 0);
			var serviceMeter = model.UBWorkOrderServiceInfo.ReadWorkOrderServiceMeter;

			// 4519 needs an override reason, while 4520 passes.
			serviceMeter.Reading = 4519;
			model.RefreshShowReadMeterReadingValidationOverridePicker();
			Assert.True(model.ShowReadMeterReadingValidationOverridePicker);
			// A reason is chosen here so the next step can show the index going back to 0 once the
			// picker hides.
			model.ReadingMeterValidationOverrideNamesIndex = 1;

			serviceMeter.Reading = 4520;
			model.RefreshShowReadMeterReadingValidationOverridePicker();
			Assert.False(model.ShowReadMeterReadingValidationOverridePicker);
			Assert.Equal(0, model.ReadingMeterValidationOverrideNamesIndex);
		}
	}
}
