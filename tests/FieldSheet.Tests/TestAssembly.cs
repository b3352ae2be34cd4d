using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

// Xamarin.Forms keeps its platform and the current Application in statics: the test classes
// take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FieldSheet.Tests
{
	/// <summary>
	/// The end of the run. Every web request leaves Mono a 100-second timeout timer, so after a
	/// few hundred requests its timer thread keeps waking to sort them; aborted in the middle of a
	/// sort when the test domain unloads, it takes the runner into a hang. The runtime's timers
	/// are disposed when the domain starts to unload, and the timer thread is left to settle.
	/// </summary>
	internal static class RunEnd
	{
		static RunEnd()
		{
			AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
			{
				const BindingFlags Private = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
				Type scheduler = typeof(Timer).GetNestedType("Scheduler", Private);
				object instance = scheduler?.GetField("instance", Private)?.GetValue(null);
				var timers = instance == null ? null : scheduler.GetField("list", Private)?.GetValue(instance) as List<Timer>;
				if (timers == null)
				{
					return;
				}
				List<Timer> armed;
				lock (instance)
				{
					armed = new List<Timer>(timers);
				}
				armed.ForEach(timer => timer.Dispose());
				Thread.Sleep(200);
			};
		}

		/// <summary>Called by every test that starts the server: the first call sets the hook.</summary>
		internal static void Watch()
		{
		}
	}
}
