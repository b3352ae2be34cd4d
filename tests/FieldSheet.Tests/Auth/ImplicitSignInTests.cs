/*
 * Drives a whole implicit sign-in against a local server loaded with seed data; xUnit makes a new
 * instance per test, so each test gets its own server on a free port, stopped in Dispose. The test
 * names the user the server signs in and builds the app's authenticator from the server's client
 * configuration. It fetches the authorize URL and hands the Location header to OnPageLoading, as
 * the browser's load of the redirect would. The Completed or Error handler records the outcome.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Auth;
using Xunit;
using GalrotiaServer = server::GalrotiaMobileServer.GalrotiaServer;
using Store = server::GalrotiaMobileServer.Store;

namespace FieldSheet.Tests.Auth
{
	/// <summary>
	/// The implicit-flow sign-in as the app's authenticator drives it against the server
	/// stand-in: the authorize URL it builds, with the configuration's extra parameters, signs in
	/// the user they name and comes back with the tokens the app keeps.
	/// </summary>
	public class ImplicitSignInTests : IDisposable
	{
		private readonly GalrotiaServer _server = new GalrotiaServer(Store.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.json")));
		private readonly int _port;

		public ImplicitSignInTests()
		{
			_port = Services.AppServer.StartOnFreePort(_server);
		}

		public void Dispose()
		{
			_server.Stop();
		}

		[Fact]
		public async Task AuthenticatorSignsInTheConfiguredUserWithAccessAndIdToken()
		{
			_server.Identity.SignInUser = "mgarcia";
			var config = JsonConvert.DeserializeObject<Dictionary<string, object>>(_server.IdentityService.GetClientConfiguration());
			var authenticator = new FieldSheet.Services.Auth.OAuth2Authenticator((string)config["client_id"], (string)config["all_scopes"],
				new Uri($"http://127.0.0.1:{_port}/connect/authorize"), new Uri("fieldsheet-auth://localhost"), true, true, (string)config["oauth2:authorize_querystring_parameters"]);
			Account account = null;
			string error = null;
			authenticator.Completed += (s, e) => account = e.Account;
			authenticator.Error += (s, e) => error = e.Message;

			var request = (HttpWebRequest)WebRequest.Create(await authenticator.GetInitialUrlAsync());
			// The redirect leads to the custom fieldsheet-auth scheme, so it is read from the
			// Location header and not followed.
			request.AllowAutoRedirect = false;
			using (var response = (HttpWebResponse)request.GetResponse())
			{
				authenticator.OnPageLoading(new Uri(response.Headers["Location"]));
			}

			Assert.Null(error);
			// The server maps the returned token back to the user it signed in, "mgarcia" here.
			Assert.Equal("mgarcia", _server.Identity.AccessTokenUser(account.Properties["access_token"]));
			Assert.Equal("3600", account.Properties["expires_in"]);
			Assert.True(account.Properties.ContainsKey("id_token"));
		}
	}
}
