extern alias server;
using System;
using FieldSheet.Services.Auth;
using FieldSheet.Tests.Pages;
using Xunit;
using GalrotiaServer = server::GalrotiaMobileServer.GalrotiaServer;

namespace FieldSheet.Tests.Auth
{
	/// <summary>
	/// IxroliaID sign-in and logout on the device against a 2020.4 server: the
	/// device's browser follows the provider's pages and hands the redirects back to the app. The
	/// sign-in registers the phone for push messages, which the app shows.
	/// </summary>
	[Collection("Phone")]
	public class IxroliaIdOnDeviceTests : IClassFixture<IxroliaIdOnDeviceTests.SignedInThroughIxroliaId>
	{
		private readonly SignedInPhone _phone;

		public IxroliaIdOnDeviceTests(SignedInThroughIxroliaId fixture)
		{
			_phone = fixture.Phone;
		}

		[Fact]
		public void SignInThroughTheBrowserListsTheUsersWorkOrders()
		{
			string screen = _phone.Device.Run("show");

			Assert.Contains("(HomePage)", screen);
			Assert.Contains("24001 | New | Pothole in eastbound lane", screen);
			Assert.Equal("jsmith", _phone.Server.Identity.AccessTokenUser(OidcClientService.AccessToken));
		}

		[Fact]
		public void LogoutRevokesTheTokenAndEndsTheSessionInTheBrowser()
		{
			string token = OidcClientService.AccessToken;
			_phone.Device.Run("tap ic_more_vert_white_24dp.png");
			// The device reports the page the app opens in its browser with the command's output.
			string opened = _phone.Device.Run("answer Log Out") + _phone.Device.Run("show");
			Assert.Contains("/connect/endsession?", opened);
			_phone.Device.Run("browse");

			Assert.Contains("(LoginPage)", _phone.Device.Run("show"));
			Assert.Null(_phone.Server.Identity.AccessTokenUser(token));

			// Signs in again for the other test.
			_phone.Device.Run("tap Login");
			_phone.Device.Run("browse");
			Assert.Contains("(HomePage)", _phone.Device.Run("show"));
		}

		[Fact]
		public void SignInRegistersThePhoneForPushAndAPushedMessageShowsTheAppsAlert()
		{
			string token = Firebase.Iid.FirebaseInstanceId.Instance.Token;
			_phone.Device.Run("push \"Crew call\" \"Pipe burst on Main St\"");

			Assert.Contains(_phone.Server.PushService.Registrations, registration => registration.UserName == "jsmith"
				&& registration.ApplicationId == "2" && registration.Platform == "gcm" && registration.Handle == token);
			Assert.Contains("dialog: Crew call: Pipe burst on Main St [OK]", _phone.Device.Run("show"));
			_phone.Device.Run("answer OK");
			Assert.DoesNotContain("dialog:", _phone.Device.Run("show"));
		}

		/// <summary>The phone signed in through IxroliaID to a 2020.4 server.</summary>
		public sealed class SignedInThroughIxroliaId : IDisposable
		{
			public SignedInPhone Phone { get; } = new SignedInPhone(GalrotiaServer.DefaultVersion, GalrotiaServer.DefaultBuildDate);

			public void Dispose()
			{
				Phone.Dispose();
			}
		}
	}
}
