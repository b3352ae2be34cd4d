/*
 * Checks two conclusions the app draws about the server: whether its version and build date meet
 * the minimum, and whether the work order service offers the status-and-resolution update. xUnit
 * builds a new instance of the class for each test and then calls Dispose, so each test gets its
 * own AppServer and disposes it afterwards.
 */
using System;
using FieldSheet.Services;
using Xunit;

namespace FieldSheet.Tests.Services
{
	/// <summary>
	/// What the app concludes about the server it talks to.
	/// </summary>
	public class FieldSheetAppTests : IDisposable
	{
		private readonly AppServer _app = new AppServer();

		public void Dispose()
		{
			_app.Dispose();
		}

		[Fact]
		public void ServerMustBeAtLeast11Point1AndBuiltOnOrAfter22August2017()
		{
			Assert.True(FieldSheetApp.IsValidGalrotiaMobileVersion());

			// A build date one day before the cutoff fails even though the version is unchanged.
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY, new DateTime(2017, 8, 21));
			Assert.False(FieldSheetApp.IsValidGalrotiaMobileVersion());

			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_BUILD_DATE_KEY, new DateTime(2017, 8, 22));
			// With the date back at the cutoff, version 11.0 alone fails, so both conditions must
			// hold.
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY, 11.0f);
			Assert.False(FieldSheetApp.IsValidGalrotiaMobileVersion());
		}

		[Fact]
		public async System.Threading.Tasks.Task OperationTheServerLacksMakesItsFeatureUnavailable()
		{
			Assert.True(await FieldSheetApp.IsUpdateWOStatusAndResolutionAvailable());

			// A service without the operation (the info service knows none of the work order
			// service's) answers the ActionNotSupported fault.
			FieldSheetApp.FieldSheetSettings.SetSettingValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE, string.Empty);
			// The stored answer is emptied first, then the provider is pointed at the info
			// service, which has none of the work order service's operations.
			WorkOrderProvider.Url = _app.Url.Replace("WorkOrderService.svc", "InfoService.svc");

			Assert.False(await FieldSheetApp.IsUpdateWOStatusAndResolutionAvailable());
			// The negative result is written back into the setting as the text "False".
			Assert.Equal("False", FieldSheetApp.FieldSheetSettings.GetSettingStringValue(FieldSheetSettingsKeys.IS_UPDATE_WORKORDER_STATUS_AND_RESOLUTION_AVAILABLE));
			Assert.Contains("doesn't support", FieldSheetApp.IsUpdateWOStatusAndResolutionAvailableTestErrorMessage);
		}
	}
}
