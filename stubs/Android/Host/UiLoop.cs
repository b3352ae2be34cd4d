// Stand-in: the main (UI) thread of the Android host, with its Looper queue and the
// SynchronizationContext that await continuations and SOAP completion events return to.
// Not an Android API: the text-screen device waits on it until the app is idle.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;

namespace Android.Host
{
	/// <summary>
	/// One UI thread running posted work in order. It counts what is still under way (queued
	/// work, SOAP calls started through AsyncOperation, running timers) and
	/// reads what the runtime has armed or under way (short timers, HTTP requests) so the device
	/// can tell when the app is idle.
	/// </summary>
	public sealed class UiLoop : SynchronizationContext, IDisposable
	{
		private static UiLoop _main;

		private readonly BlockingCollection<WorkItem> _queue = new BlockingCollection<WorkItem>();
		private readonly Thread _thread;
		private int _queued;
		private int _operations;
		private int _timers;
		private long _lastActivity = Stopwatch.GetTimestamp();

		// The runtime's timers (Mono's timer scheduler and the fields of its timers).
		private const long ShortTimerLimit = 10000;
		private const BindingFlags Private = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;
		private static readonly Type TimerSchedulerType = typeof(Timer).GetNestedType("Scheduler", Private);
		private static readonly FieldInfo TimerScheduler = TimerSchedulerType?.GetField("instance", Private);
		private static readonly FieldInfo TimerList = TimerSchedulerType?.GetField("list", Private);
		private static readonly FieldInfo TimerState = typeof(Timer).GetField("state", Private);
		private static readonly FieldInfo TimerDue = typeof(Timer).GetField("due_time_ms", Private);
		private static readonly FieldInfo TimerPeriod = typeof(Timer).GetField("period_ms", Private);
		private static readonly FieldInfo TimerNextRun = typeof(Timer).GetField("next_run", Private);
		private static readonly FieldInfo TimerDisposed = typeof(Timer).GetField("disposed", Private);
		private static readonly FieldInfo TimerIsDead = typeof(Timer).GetField("is_dead", Private);

		// The runtime's HTTP connection schedulers (Mono's, one per server).
		private static readonly FieldInfo ServicePoints = typeof(ServicePointManager).GetField("servicePoints", Private);
		private static readonly PropertyInfo ServicePointScheduler = typeof(ServicePoint).GetProperty("Scheduler", Private);
		private static readonly FieldInfo SchedulerOperations = ServicePointScheduler?.PropertyType.GetField("operations", Private);
		private static readonly FieldInfo SchedulerDefaultGroup = ServicePointScheduler?.PropertyType.GetField("defaultGroup", Private);
		private static readonly FieldInfo SchedulerGroups = ServicePointScheduler?.PropertyType.GetField("groups", Private);
		private static readonly FieldInfo GroupQueue = SchedulerDefaultGroup?.FieldType.GetField("queue", Private);

		/// <summary>The loop of the running device; made on first use.</summary>
		public static UiLoop Main
		{
			get
			{
				lock (typeof(UiLoop))
				{
					if (_main == null || _main.IsDisposed)
					{
						_main = new UiLoop();
					}
					return _main;
				}
			}
		}

		/// <summary>Runs after every work item, on the UI thread (the platform's layout pass).</summary>
		public event Action AfterEach;

		/// <summary>An exception escaped from work on the UI thread (on Android: the app crashes).</summary>
		public event Action<Exception> Crashed;

		public bool IsDisposed { get; private set; }

		public bool IsUiThread { get { return Thread.CurrentThread == _thread; } }

		/// <summary>Milliseconds since the last work item, operation or timer change.</summary>
		public double QuietMilliseconds
		{
			get { return (Stopwatch.GetTimestamp() - Interlocked.Read(ref _lastActivity)) * 1000.0 / Stopwatch.Frequency; }
		}

		/// <summary>Queued or running work, SOAP calls and timers: the app is surely not idle.</summary>
		public bool HasPendingWork
		{
			get { return _queued > 0 || _operations > 0 || _timers > 0; }
		}

		public bool HasQueuedWork { get { return _queued > 0; } }

		/// <summary>
		/// Thread-pool threads running work besides the caller's: work the app started in the
		/// background without waiting for it (Task.Run), network callbacks, timer callbacks.
		/// </summary>
		public static int BackgroundWorkRunning
		{
			get
			{
				ThreadPool.GetAvailableThreads(out int available, out _);
				ThreadPool.GetMaxThreads(out int max, out _);
				return max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
			}
		}

		/// <summary>
		/// Armed one-shot timers of the runtime (System.Threading.Timer, which System.Timers.Timer,
		/// Task.Delay and CancellationTokenSource use): the app's debounces and short delays, due
		/// within ShortTimerLimit ms, whose callbacks bring more work, and the deadlines of operations
		/// under way (HttpClient gives each request one until it ends). Periodic timers and other
		/// long timers do not count. Read from Mono's timer scheduler, its list of timers.
		/// </summary>
		public static int TimersPending
		{
			get
			{
				object scheduler = TimerIsDead == null ? null : TimerScheduler?.GetValue(null);
				var timers = scheduler == null ? null : TimerList?.GetValue(scheduler) as List<Timer>;
				if (timers == null)
				{
					return 0;
				}
				lock (scheduler)
				{
					return timers.Count(timer => (long)TimerPeriod.GetValue(timer) <= 0 && (long)TimerNextRun.GetValue(timer) != long.MaxValue
						&& !(bool)TimerDisposed.GetValue(timer) && !(bool)TimerIsDead.GetValue(timer)
						&& ((long)TimerDue.GetValue(timer) <= ShortTimerLimit || TimerState.GetValue(timer) is CancellationTokenSource));
				}
			}
		}

		/// <summary>
		/// HttpWebRequests under way or waiting for a connection (the SOAP proxies' calls, also those
		/// started off the UI thread, which report to no loop). Read from Mono's per-server connection
		/// schedulers: their running operations and their groups' queues.
		/// </summary>
		public static int WebRequestsRunning
		{
			get
			{
				var servicePoints = GroupQueue == null ? null : ServicePoints?.GetValue(null) as IDictionary;
				if (servicePoints == null)
				{
					return 0;
				}
				int running = 0;
				foreach (ServicePoint servicePoint in servicePoints.Values)
				{
					object scheduler = ServicePointScheduler.GetValue(servicePoint);
					if (scheduler == null)
					{
						continue;
					}
					lock (servicePoint)
					{
						running += (SchedulerOperations.GetValue(scheduler) as ICollection)?.Count ?? 0;
						var groups = SchedulerGroups.GetValue(scheduler) as IDictionary;
						foreach (object group in new[] { SchedulerDefaultGroup.GetValue(scheduler) }.Concat(groups?.Values.Cast<object>() ?? new object[0]))
						{
							running += (group == null ? null : GroupQueue.GetValue(group) as ICollection)?.Count ?? 0;
						}
					}
				}
				return running;
			}
		}

		/// <summary>Waits until no background work runs; false when it still runs after the timeout.</summary>
		public static bool WaitForBackgroundWork(TimeSpan timeout)
		{
			Stopwatch waited = Stopwatch.StartNew();
			Stopwatch quiet = Stopwatch.StartNew();
			while (quiet.ElapsedMilliseconds < 20)
			{
				if (waited.Elapsed > timeout)
				{
					return false;
				}
				Thread.Sleep(2);
				if (BackgroundWorkRunning > 0)
				{
					quiet.Restart();
				}
			}
			return true;
		}

		private UiLoop()
		{
			_thread = new Thread(Run) { IsBackground = true, Name = "UI" };
			_thread.Start();
			_main = _main ?? this;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			Enqueue(new WorkItem { Callback = d, State = state });
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsUiThread)
			{
				d(state);
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				Post(s =>
				{
					try { d(s); }
					catch (Exception ex) { error = ex; }
					finally { done.Set(); }
				}, state);
				done.Wait();
			}
			if (error != null)
			{
				throw new TargetInvocationFailure(error);
			}
		}

		public void Post(Action action)
		{
			Post(_ => action(), null);
		}

		public void Invoke(Action action)
		{
			Send(_ => action(), null);
		}

		/// <summary>Runs a read-only look at the UI on its thread without counting as activity.</summary>
		public T Probe<T>(Func<T> read)
		{
			if (IsUiThread)
			{
				return read();
			}
			T result = default(T);
			using (var done = new ManualResetEventSlim())
			{
				Enqueue(new WorkItem { Probe = true, Callback = _ => { try { result = read(); } finally { done.Set(); } } });
				if (!done.Wait(TimeSpan.FromSeconds(30)))
				{
					throw new TimeoutException("The UI thread does not answer.");
				}
			}
			return result;
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}

		public override void OperationStarted()
		{
			if (IsAsyncOperation())
			{
				Interlocked.Increment(ref _operations);
			}
			Touch();
		}

		public override void OperationCompleted()
		{
			if (IsAsyncOperation())
			{
				Interlocked.Decrement(ref _operations);
			}
			Touch();
		}

		/// <summary>A timer that posts to this loop started (Device.StartTimer, animations).</summary>
		public void TimerStarted()
		{
			Interlocked.Increment(ref _timers);
			Touch();
		}

		public void TimerStopped()
		{
			Interlocked.Decrement(ref _timers);
			Touch();
		}

		public void Dispose()
		{
			if (!IsDisposed)
			{
				IsDisposed = true;
				_queue.CompleteAdding();
			}
		}

		/// <summary>
		/// SOAP proxies report their calls through AsyncOperation (background work that will post
		/// back); everything else that reports here is an async void method, which counts as
		/// activity only: one that awaits while nothing else is under way awaits the user (the page
		/// it opened).
		/// </summary>
		private static bool IsAsyncOperation()
		{
			foreach (StackFrame frame in new StackTrace(2, false).GetFrames() ?? new StackFrame[0])
			{
				if (frame.GetMethod()?.DeclaringType == typeof(AsyncOperation))
				{
					return true;
				}
			}
			return false;
		}

		private void Enqueue(WorkItem item)
		{
			if (!item.Probe)
			{
				Interlocked.Increment(ref _queued);
				Touch();
			}
			try
			{
				_queue.Add(item);
			}
			catch (InvalidOperationException)
			{
				if (!item.Probe)
				{
					Interlocked.Decrement(ref _queued);
				}
			}
		}

		private void Touch()
		{
			Interlocked.Exchange(ref _lastActivity, Stopwatch.GetTimestamp());
		}

		private void Run()
		{
			SetSynchronizationContext(this);
			foreach (WorkItem item in _queue.GetConsumingEnumerable())
			{
				try
				{
					item.Callback(item.State);
					if (!item.Probe)
					{
						AfterEach?.Invoke();
					}
				}
				catch (Exception ex)
				{
					Crashed?.Invoke(ex);
				}
				finally
				{
					if (!item.Probe)
					{
						Touch();
						Interlocked.Decrement(ref _queued);
					}
				}
			}
		}

		private class WorkItem
		{
			public SendOrPostCallback Callback;
			public object State;
			public bool Probe;
		}

		/// <summary>Carries an exception thrown by work sent to the UI thread.</summary>
		public class TargetInvocationFailure : Exception
		{
			public TargetInvocationFailure(Exception inner) : base(inner.Message, inner) { }
		}
	}
}
