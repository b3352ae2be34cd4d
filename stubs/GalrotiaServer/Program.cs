// Stand-in for the Galrotia Mobile server: its command line.
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace GalrotiaMobileServer
{
	/// <summary>
	/// Reads flag-value pairs into the server's settings, exiting with 2 after the usage on an
	/// unknown flag, odd argument count or no positive port, then serves indefinitely.
	/// </summary>
	static class Program
	{
		const string Usage = "GalrotiaServer.exe --port N [--data FILE] [--version V --build-date yyyy-MM-dd] [--sign-in-user NAME] [--grant-flow authorization_code|implicit]";

		static int Main(string[] args)
		{
			int port = 0;
			var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SeedData.json");
			var version = GalrotiaServer.DefaultVersion;
			var buildDate = GalrotiaServer.DefaultBuildDate;
			string signInUser = null;
			var grantFlow = "authorization_code";
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[i + 1]); break;
					case "--data": data = args[i + 1]; break;
					case "--version": version = args[i + 1]; break;
					case "--build-date": buildDate = DateTime.ParseExact(args[i + 1], "yyyy-MM-dd", CultureInfo.InvariantCulture); break;
					case "--sign-in-user": signInUser = args[i + 1]; break;
					case "--grant-flow": grantFlow = args[i + 1]; break;
					default: Console.Error.WriteLine(Usage); return 2;
				}
			}
			if (port <= 0 || args.Length % 2 != 0)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			var server = new GalrotiaServer(Store.Load(data)) { Version = version, BuildDate = buildDate };
			server.Identity.SignInUser = signInUser ?? server.Identity.SignInUser;
			server.IdentityService.GrantFlow = grantFlow;
			server.Start(port);
			Console.WriteLine($"Galrotia Mobile {version} ({buildDate:yyyy-MM-dd}) stand-in: web service URL http://127.0.0.1:{port} (data: {data})");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
