// The text-screen phone as a console program: `mono Device.exe [data-folder]` starts the app and
// then takes one command a line from standard input (see README.md).
using System;
using System.IO;
using System.Reflection;

namespace TextDevice
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "device-data");
			Assembly app = Assembly.Load("FieldSheet");
			if (Android.Host.Phone.FindMainLauncher(app) == null)
			{
				Console.Error.WriteLine("FieldSheet.dll has no [Activity(MainLauncher = true)] to start.");
				return 1;
			}
			using (var device = new Device(dataFolder, app))
			{
				Write(device.Start());
				string line;
				while ((line = Console.ReadLine()) != null)
				{
					if (line.Trim() == "quit")
					{
						break;
					}
					Write(device.Run(line));
				}
			}
			return 0;
		}

		private static void Write(string output)
		{
			if (!string.IsNullOrEmpty(output))
			{
				Console.WriteLine(output);
			}
			Console.Out.Flush();
		}
	}
}
