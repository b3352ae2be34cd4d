/*
 * Exercises WorkOrderProvider's calls against the test server: sign-in, listing by status, status
 * change, labor, attachments, work order creation and a meter reading the server refuses. Most
 * tests write through the provider and then read back with AppServer.Load, so they check what the
 * server stored and not just what the provider returned. The Task alias points at the work order
 * model's Task, which is why the async test methods spell out System.Threading.Tasks.Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FieldSheet.Models.WorkOrderDeep;
using Task = FieldSheet.Models.WorkOrderDeep.Task;
using FieldSheet.Services;
using Xunit;

namespace FieldSheet.Tests.Services
{
	/// <summary>
	/// The app's calls to the work order service, through WorkOrderProvider.
	/// </summary>
	public class WorkOrderProviderTests : IDisposable
	{
		private readonly AppServer _app = new AppServer();

		public void Dispose()
		{
			_app.Dispose();
		}

		[Fact]
		public async System.Threading.Tasks.Task SignsInWithPasswordAndRefusesAWrongOne()
		{
			Assert.True(await WorkOrderProvider.ValidatePreIxroliaIDCredentialsAsync());

			WorkOrderProvider.Password = "wrong";
			// A wrong password must make validation return false, not throw.
			Assert.False(await WorkOrderProvider.ValidatePreIxroliaIDCredentialsAsync());
		}

		[Fact]
		public async System.Threading.Tasks.Task ListsWorkOrdersOfTheChosenStatuses()
		{
			// Status "5" is the only filter given; the asserts expect exactly 24002 and 24003,
			// both InProgress.
			var workOrders = await WorkOrderProvider.GetWorkOrdersDeep("", DateTime.MinValue, DateTime.MinValue, new List<string> { "5" }, false, "", "", false, "", "", -1);

			// Numbers are sorted before comparing, so the order the server returns them in doesn't
			// matter.
			Assert.Equal(new[] { "24002", "24003" }, workOrders.Select(wo => wo.Number).OrderBy(n => n));
			Assert.All(workOrders, wo => Assert.Equal(WorkOrder.StatusEnum.InProgress, wo.Status));
		}

		[Fact]
		public async System.Threading.Tasks.Task ChangedStatusIsReadBack()
		{
			// Moving 24001 to status "5" must show as InProgress once it is reloaded from the
			// server.
			Assert.True(await WorkOrderProvider.UpdateStatus("24001", "5", "", null));

			Assert.Equal(WorkOrder.StatusEnum.InProgress, (await AppServer.Load("24001")).Status);
		}

		[Fact]
		public async System.Threading.Tasks.Task AddedLaborIsOnTheReloadedWorkOrder()
		{
			WorkOrder workOrder = await AppServer.Load("24002");
			// As the app's stored copy has it.
			workOrder.Tasks[0].WorkOrder = workOrder;
			// The labor entry uses the first default pay info the server lists for this work
			// order's Galrotia id, so its employee and pay codes come from the server itself.
			var payInfo = (await WorkOrderProvider.GetEmployeeDefaultPayInfos(workOrder.GalrotiaId.ToString())).First();
			var laborEntry = new LaborEntry
			{
				Task = workOrder.Tasks[0],
				EmployeeNumber = payInfo.ActualEmployee.Number,
				PayInfoClassCode = payInfo.PayInfo.ClassCode,
				PayInfoPayTypeCode = payInfo.PayInfo.PayCode,
				Quantity = 2.5,
				Date = DateTime.Today
			};

			// AddLabor reports success as an empty error string.
			Assert.Equal("", await WorkOrderProvider.AddLabor(laborEntry));

			var reloaded = await AppServer.Load("24002");
			// The entry is matched by quantity and today's date, since AddLabor returns only an
			// error text.
			Assert.Contains(reloaded.Tasks[0].LaborEntries, entry => entry.Quantity == 2.5 && entry.Date == DateTime.Today);
		}

		[Fact]
		public async System.Threading.Tasks.Task UploadedPhotoIsFetchedBack()
		{
			WorkOrder workOrder = await AppServer.Load("24003");
			var photo = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3, 0xFF, 0xD9 };

			Assert.True(await WorkOrderProvider.AddAttachment(workOrder.GalrotiaId.ToString(), "meter.jpg", photo));

			// The metadata lists the document under a name ending in the file name, so it is found
			// by that suffix; Single also fails if it appears twice.
			var attachment = (await WorkOrderProvider.GetAttachmentsMetadata(workOrder.GalrotiaId)).Single(a => a.Document.EndsWith("meter.jpg"));
			// Contents are fetched by work order number and attachment serial and come back as
			// base64, so they are compared with the encoded upload.
			Assert.Equal(Convert.ToBase64String(photo), await WorkOrderProvider.GetAttachmentContents(workOrder.Number, attachment.Serial));
		}

		[Fact]
		public async System.Threading.Tasks.Task CreatedWorkOrderIsFoundByItsNumber()
		{
			var workOrder = new WorkOrder { Description = "Sign knocked down", RequestingDepartmentCode = "STR", ServicingDepartmentCode = "STR" };
			workOrder.Tasks.Add(new Task { ActivityId = 11 });

			var result = await WorkOrderProvider.AddWorkOrder(workOrder);

			// Item1 is the error text, empty on success; Item2 is the new work order's number,
			// used here to reload it.
			Assert.Equal("", result.Item1);
			Assert.Equal("Sign knocked down", (await AppServer.Load(result.Item2)).Description);
		}

		[Fact]
		public async System.Threading.Tasks.Task ReadingLargerThanTheMetersDialsIsRefused()
		{
			WorkOrder workOrder = await AppServer.Load("24009");
			// 10000 needs five digits, one more than the meter's four dials.
			workOrder.UBWorkOrderServiceInfos.Items[0].ReadWorkOrderServiceMeter.Reading = 10000;

			var result = await WorkOrderProvider.UpdateUBWorkOrder(workOrder);

			// The refusal arrives as text in Item1, not as an exception.
			Assert.Contains("does not fit the 4 dials", result.Item1);
		}
	}
}
