// The text-screen phone: starts the app's MainLauncher activity on the Android stand-in, shows
// the screen as text and takes the user's commands. Every command returns once the app is idle.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Host;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MapView = Esri.ArcGISRuntime.Xamarin.Forms.MapView;

namespace TextDevice
{
	/// <summary>
	/// The phone with one app installed. Start() launches it; Run(command) performs one command
	/// (show, tap, type, pick, date, time, slide, row, refresh, answer, back, scan, photo, network,
	/// push, open, browse, map, install) and returns what the device prints.
	/// </summary>
	public sealed class Device : IDisposable
	{
		private readonly string _dataFolder;
		private readonly Assembly _app;
		private readonly Type _mainActivity;
		private readonly CookieContainer _cookies = new CookieContainer();
		private UiLoop _loop;

		/// <summary>A phone whose data folder is dataFolder, with the app's assembly installed.</summary>
		public Device(string dataFolder, Assembly app) : this(dataFolder, app, Phone.FindMainLauncher(app)) { }

		/// <summary>A phone that starts the given activity (tests start an activity of their own).</summary>
		public Device(string dataFolder, Type mainActivity) : this(dataFolder, mainActivity.Assembly, mainActivity) { }

		private Device(string dataFolder, Assembly app, Type mainActivity)
		{
			_dataFolder = Path.GetFullPath(dataFolder);
			_app = app;
			_mainActivity = mainActivity ?? throw new ArgumentException("The app has no [Activity(MainLauncher = true)].");
		}

		/// <summary>Longest wait for the app to become idle before a command returns anyway.</summary>
		public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(120);

		/// <summary>
		/// How long the app may show a busy indicator with nothing happening before the device takes
		/// it as idle (waiting on something the device cannot see).
		/// </summary>
		public TimeSpan SettleTime { get; set; } = TimeSpan.FromSeconds(2);

		/// <summary>Launches the app's main activity and waits until it is idle.</summary>
		public string Start()
		{
			Phone.Reset(_dataFolder, _app);
			_loop = UiLoop.Main;
			_loop.Crashed += ex => Phone.Report("crash: " + ex);
			return Perform(() =>
			{
				OnUi(() => Phone.Launch(_mainActivity, new Intent(Intent.ActionMain)));
				WaitIdle();
				Phone.IssueFirebaseToken();
				return null;
			});
		}

		/// <summary>Performs one command line and returns the device's answer.</summary>
		public string Run(string commandLine)
		{
			List<string> words = Split(commandLine ?? string.Empty);
			if (words.Count == 0)
			{
				return string.Empty;
			}
			string verb = words[0].ToLowerInvariant();
			return Perform(() => Command(verb, words.Skip(1).ToList()));
		}

		public void Dispose()
		{
			// What the app left running in the background (a database save) ends before the phone
			// is switched off and its data folder goes.
			UiLoop.WaitForBackgroundWork(Timeout);
			if (_loop != null && !_loop.IsDisposed)
			{
				OnUi(Phone.SwitchOff);
			}
			_loop?.Dispose();
		}

		private string Command(string verb, List<string> args)
		{
			string all = string.Join(" ", args);
			string rest = args.Count > 1 ? string.Join(" ", args.Skip(1)) : string.Empty;
			switch (verb)
			{
				case "show":
					// The lists' rows come into view first (their cells are made, and bound, as a
					// list shows them); what that starts in the app runs before the screen is read.
					OnUi(() => Screen.Visible(FormsPlatform.Current.VisiblePage).OfType<ListView>().ToList().ForEach(list => Screen.Rows(list)));
					WaitIdle();
					return OnUi(() => Screen.Show(FormsPlatform.Current, Phone.Dialogs));
				case "tap": return OnUi(() => args.Count >= 4 && args[args.Count - 3] == "in" ? TapInRow(args)
					: args.Count >= 3 && args[args.Count - 2] == "after" ? TapAfter(args) : Tap(all, null));
				case "type": return OnUi(() => Type(Arg(args, 0), rest));
				case "pick": return OnUi(() => Pick(Arg(args, 0), rest));
				case "date": return OnUi(() => SetDate(Arg(args, 0), rest));
				case "time": return OnUi(() => SetTime(Arg(args, 0), rest));
				case "slide": return OnUi(() => Slide(Arg(args, 0), rest));
				case "row": return OnUi(() => Row(Arg(args, 0), rest));
				case "refresh": return OnUi(() => Refresh(all));
				case "answer": return OnUi(() => Answer(all));
				case "back": return OnUi(Back);
				case "scan": return CallHook("ZXing.Net.Mobile.Forms.ZXingScannerPage, ZXing.Net.Mobile.Forms", "DeviceScan", all);
				case "photo": return CallHook("Plugin.Media.CrossMedia, Plugin.Media", "DevicePhoto", Path.GetFullPath(all));
				case "network":
					Phone.NetworkConnected = all.Trim().ToLowerInvariant() != "off";
					return "network " + (Phone.NetworkConnected ? "on" : "off");
				case "push":
					return Phone.Push(Arg(args, 0), rest) ? null : "the app receives no push messages";
				case "open": return Open(all);
				case "browse": return Browse();
				case "map": return OnUi(() => TapMap(Arg(args, 0), Arg(args, 1)));
				case "install":
					Phone.Install(all.Trim());
					return "installed " + all.Trim();
				default:
					return "commands: show, tap, type, pick, date, time, slide, row, refresh, answer, back, scan, photo, network, push, open, browse, map, install";
			}
		}

		/// <summary>`tap <name|text|icon> in <list> <index|text>`: a control in one row of a list.</summary>
		private string TapInRow(List<string> args)
		{
			string name = args[args.Count - 2];
			var list = Find(name, e => e is ListView) as ListView;
			if (list == null)
			{
				return Tap(string.Join(" ", args), null);
			}
			Screen.ListRow row = FindRow(list, args[args.Count - 1]);
			View view = (row?.Cell as ViewCell)?.View;
			if (view == null)
			{
				return $"no row \"{args[args.Count - 1]}\" in {name} ({Screen.Rows(list).Count} rows)";
			}
			return Tap(string.Join(" ", args.Take(args.Count - 3)), new[] { view }.Concat(Screen.Visible(view)).ToList());
		}

		/// <summary>`tap <name|text|icon> after <label>`: the first so named or reading after that label (a radio button of its group).</summary>
		private string TapAfter(List<string> args)
		{
			string label = args[args.Count - 1];
			List<Element> elements = Screen.Reachable(FormsPlatform.Current.VisiblePage).ToList();
			int at = elements.FindIndex(e => e is Label && Screen.TextOf(e) == label);
			if (at < 0)
			{
				return $"no label \"{label}\"";
			}
			return Tap(string.Join(" ", args.Take(args.Count - 2)), elements.Skip(at + 1).ToList());
		}

		/// <summary>
		/// Taps what is named, shows the text or icon, else the control addressed by a label (a
		/// check box by the label beside it); within the given elements (one row of a list) or the page.
		/// </summary>
		private string Tap(string target, List<Element> within)
		{
			Page page = FormsPlatform.Current.VisiblePage;
			ToolbarItem item = within != null ? null : Screen.ToolbarItems(page).FirstOrDefault(t => Screen.ToolbarLabel(t, page) == target || t.Text == target
				|| t.StyleId == target || t.AutomationId == target || Screen.IconOf(t) == target);
			if (item != null)
			{
				((IMenuItemController)item).Activate();
				return null;
			}
			Element element = Find(target, e => true, within, false) ?? FindByText(target, within);
			string answer = element == null ? null : TapOn(element, target);
			if (element == null || answer == NoReaction(target))
			{
				Element control = Find(target, e => true, within);
				if (control != null)
				{
					return TapOn(control, target);
				}
			}
			return element == null ? $"nothing to tap named or reading \"{target}\"" : answer;
		}

		private static string NoReaction(string target)
		{
			return $"\"{target}\" does not react to a tap";
		}

		private string TapOn(Element element, string target)
		{
			if (element is SwipeItem swipeItem)
			{
				((ISwipeItem)swipeItem).OnInvoked();
				return null;
			}
			if (element is Span span)
			{
				TapGestureRecognizer spanTap = span.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
				if (spanTap != null)
				{
					spanTap.SendTapped((View)span.Parent?.Parent);
					return null;
				}
				element = span.Parent?.Parent;
			}
			SwipeIntoView(element);
			if (element is IButtonController button && element is VisualElement clickable)
			{
				if (!clickable.IsEnabled)
				{
					return $"\"{target}\" is disabled";
				}
				button.SendPressed();
				button.SendReleased();
				button.SendClicked();
				return null;
			}
			if (Screen.ClickOf(element) is MethodInfo click)
			{
				click.Invoke(element, null);
				return null;
			}
			for (Element e = element; e != null && !(e is Page); e = e.Parent)
			{
				if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
				{
					SwipeIntoView(view);
					tap.SendTapped(view);
					return null;
				}
			}
			switch (element)
			{
				case Switch toggle:
					toggle.IsToggled = !toggle.IsToggled;
					return null;
				case Xamarin.Forms.CheckBox checkBox:
					checkBox.IsChecked = !checkBox.IsChecked;
					return null;
				case RadioButton radio:
					radio.IsChecked = true;
					return null;
				case Entry _:
				case Editor _:
				case Picker _:
				case DatePicker _:
				case TimePicker _:
					Focus((VisualElement)element, true);
					return null;
			}
			PropertyInfo isChecked = element.GetType().GetProperty("IsChecked");
			if (isChecked != null && isChecked.PropertyType == typeof(bool) && isChecked.CanWrite)
			{
				isChecked.SetValue(element, !(bool)isChecked.GetValue(element));
				return null;
			}
			return NoReaction(target);
		}

		/// <summary>What lies outside a scroll view's visible part is swiped into view first, as the user does before a tap.</summary>
		private static void SwipeIntoView(Element element)
		{
			for (Element e = element.Parent; e != null && !(e is Page); e = e.Parent)
			{
				if (e is ScrollView scrollView && element is VisualElement visual)
				{
					FormsPlatform.ScrollTo(scrollView, scrollView.GetScrollPositionForElement(visual, ScrollToPosition.MakeVisible));
				}
			}
		}

		/// <summary>A tap on the visible map at x, y: device-independent pixels from its top left, as show prints each marker.</summary>
		private static string TapMap(string x, string y)
		{
			MapView map = Screen.Visible(FormsPlatform.Current.VisiblePage).OfType<MapView>().FirstOrDefault();
			double left, top;
			if (map == null)
			{
				return "no map on the screen";
			}
			if (!double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out left) || !double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out top))
			{
				return "map takes x y";
			}
			map.RaiseGeoViewTapped(new Point(left, top));
			return null;
		}

		private string Type(string name, string text)
		{
			if (name == "prompt" && Phone.Dialogs.LastOrDefault()?.Kind == "prompt")
			{
				Phone.Dialogs.Last().Text = text;
				return null;
			}
			var input = Find(name, e => e is InputView || e is SearchBar) as VisualElement;
			if (input == null)
			{
				return $"no text field \"{name}\"";
			}
			Focus(input, true);
			switch (input)
			{
				case Entry entry:
					entry.Text = text;
					((IEntryController)entry).SendCompleted();
					break;
				case Editor editor:
					editor.Text = text;
					((IEditorController)editor).SendCompleted();
					break;
				case SearchBar searchBar:
					searchBar.Text = text;
					((ISearchBarController)searchBar).OnSearchButtonPressed();
					break;
				case InputView other:
					other.Text = text;
					break;
			}
			Focus(input, false);
			return null;
		}

		private string Pick(string name, string choice)
		{
			var picker = Find(name, e => e is Picker) as Picker;
			if (picker == null)
			{
				return $"no picker \"{name}\"";
			}
			int index = picker.Items.IndexOf(choice);
			if (index < 0 && !int.TryParse(choice, out index))
			{
				return $"\"{choice}\" is not one of {string.Join(", ", picker.Items)}";
			}
			Focus(picker, true);
			picker.SelectedIndex = index;
			Focus(picker, false);
			return null;
		}

		private string SetDate(string name, string text)
		{
			var picker = Find(name, e => e is DatePicker) as DatePicker;
			DateTime date;
			if (picker == null || !DateTime.TryParseExact(text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
			{
				return picker == null ? $"no date picker \"{name}\"" : "date takes yyyy-MM-dd";
			}
			Focus(picker, true);
			picker.Date = date;
			Focus(picker, false);
			return null;
		}

		private string SetTime(string name, string text)
		{
			var picker = Find(name, e => e is TimePicker) as TimePicker;
			TimeSpan time;
			if (picker == null || !TimeSpan.TryParseExact(text.Trim(), @"hh\:mm", CultureInfo.InvariantCulture, out time))
			{
				return picker == null ? $"no time picker \"{name}\"" : "time takes HH:mm";
			}
			Focus(picker, true);
			picker.Time = time;
			// A picker that tells a chosen time from none learns it was chosen, as its dialog does.
			picker.GetType().GetProperty("IsTimeDefined")?.SetValue(picker, true);
			Focus(picker, false);
			return null;
		}

		private string Row(string name, string which)
		{
			var list = Find(name, e => e is ListView) as ListView;
			if (list == null)
			{
				return $"no list \"{name}\"";
			}
			Screen.ListRow row = FindRow(list, which);
			if (row == null)
			{
				return $"no row \"{which}\" in {name} ({Screen.Rows(list).Count} rows)";
			}
			if (list.IsGroupingEnabled)
			{
				((IListViewController)list).NotifyRowTapped(row.Group, row.Index, row.Cell);
			}
			else
			{
				((IListViewController)list).NotifyRowTapped(row.Index, row.Cell);
			}
			return null;
		}

		/// <summary>The row at an index, else the first whose text contains the given text.</summary>
		private static Screen.ListRow FindRow(ListView list, string which)
		{
			List<Screen.ListRow> rows = Screen.Rows(list);
			int index;
			return int.TryParse(which, out index) && index >= 0 && index < rows.Count ? rows[index]
				: rows.FirstOrDefault(r => r.Text.Contains(which));
		}

		/// <summary>A slider dragged to a value; the slider keeps it within its minimum and maximum.</summary>
		private string Slide(string name, string text)
		{
			var slider = Find(name, e => e is Slider) as Slider;
			double value;
			if (slider == null || !double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				return slider == null ? $"no slider \"{name}\"" : "slide takes a number";
			}
			((ISliderController)slider).SendDragStarted();
			slider.Value = value;
			((ISliderController)slider).SendDragCompleted();
			return null;
		}

		private string Refresh(string name)
		{
			var list = Find(name, e => e is ListView || e is RefreshView) as VisualElement;
			if (list is ListView listView && listView.IsPullToRefreshEnabled)
			{
				listView.IsRefreshing = true;
				((IListViewController)listView).SendRefreshing();
				return null;
			}
			if (list is RefreshView refreshView)
			{
				refreshView.IsRefreshing = true;
				return null;
			}
			return $"no list to pull down \"{name}\"";
		}

		private string Answer(string button)
		{
			PendingDialog dialog = Phone.Dialogs.LastOrDefault();
			if (dialog == null)
			{
				return "no dialog to answer";
			}
			string pressed = dialog.Buttons.FirstOrDefault(b => string.Equals(b, button, StringComparison.OrdinalIgnoreCase));
			if (pressed == null && dialog.Kind == "prompt" && dialog.Buttons.Count > 0)
			{
				// Answering a prompt with text types it and presses its first button.
				dialog.Text = button;
				pressed = dialog.Buttons[0];
			}
			if (pressed == null)
			{
				return $"the dialog has no button \"{button}\" ({string.Join(", ", dialog.Buttons)})";
			}
			dialog.Answer(pressed);
			return null;
		}

		private string Back()
		{
			if (Phone.BrowserUrl != null)
			{
				// The browser is on top of the app: back leaves it.
				Phone.BrowserUrl = null;
				return null;
			}
			PendingDialog dialog = Phone.Dialogs.LastOrDefault();
			if (dialog != null)
			{
				dialog.Answer(null);
				return null;
			}
			Activity activity = Phone.CurrentActivity;
			if (activity == null)
			{
				return "the app is not running";
			}
			activity.OnBackPressed();
			return null;
		}

		private string Open(string url)
		{
			Uri uri;
			if (!Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
			{
				return $"not a URL: {url}";
			}
			if (OnUi(() => Phone.Deliver(uri)))
			{
				return null;
			}
			if (uri.Scheme == "http" || uri.Scheme == "https")
			{
				Phone.BrowserUrl = uri.OriginalString;
				return "browser: " + uri.OriginalString;
			}
			return $"no app opens {uri}";
		}

		/// <summary>
		/// The browser loads the page the app opened, following redirects; a redirect to a scheme the
		/// app registered goes to the app, as Android hands it over.
		/// </summary>
		private string Browse()
		{
			string url = Phone.BrowserUrl;
			if (url == null)
			{
				return "the browser has nothing to load";
			}
			Phone.BrowserUrl = null;
			for (int hop = 0; hop < 20; hop++)
			{
				var request = (HttpWebRequest)WebRequest.Create(url);
				request.AllowAutoRedirect = false;
				request.CookieContainer = _cookies;
				HttpWebResponse response;
				try
				{
					response = (HttpWebResponse)request.GetResponse();
				}
				catch (WebException ex) when (ex.Response is HttpWebResponse)
				{
					response = (HttpWebResponse)ex.Response;
				}
				catch (WebException ex)
				{
					return $"browser: cannot load {url}: {ex.Message}";
				}
				using (response)
				{
					int status = (int)response.StatusCode;
					string location = response.Headers["Location"];
					if (status < 300 || status >= 400 || location == null)
					{
						string body = new StreamReader(response.GetResponseStream()).ReadToEnd();
						return $"browser: {status} {url}{Title(body)}";
					}
					Uri next = new Uri(new Uri(url), location);
					if (next.Scheme != "http" && next.Scheme != "https")
					{
						return OnUi(() => Phone.Deliver(next)) ? null : $"browser: no app opens {next}";
					}
					url = next.AbsoluteUri;
				}
			}
			return "browser: too many redirects";
		}

		private static string Title(string html)
		{
			int start = html.IndexOf("<title>", StringComparison.OrdinalIgnoreCase);
			int end = start < 0 ? -1 : html.IndexOf("</title>", start, StringComparison.OrdinalIgnoreCase);
			return end < 0 ? string.Empty : " \"" + html.Substring(start + 7, end - start - 7).Trim() + "\"";
		}

		/// <summary>Input from the phone's hardware goes to the stand-in that owns it.</summary>
		private string CallHook(string typeName, string method, string argument)
		{
			MethodInfo hook = System.Type.GetType(typeName)?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
			if (hook == null)
			{
				return $"this device has no {method} ({typeName} is not installed)";
			}
			OnUi(() => hook.Invoke(null, new object[] { argument }));
			return null;
		}

		/// <summary>Focus as the native control gives it: Focused before the input, Unfocused after.</summary>
		private static void Focus(VisualElement element, bool focused)
		{
			((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);
		}

		/// <summary>
		/// The element of that kind named so (x:Name first), an entry with that placeholder, an image
		/// with that icon, else (byAddress) a control addressed so (Screen.AddressOf); within the given
		/// elements or all the page's.
		/// </summary>
		private static Element Find(string name, Func<Element, bool> kind, List<Element> within = null, bool byAddress = true)
		{
			Page page = FormsPlatform.Current.VisiblePage;
			List<Element> elements = within ?? Screen.Reachable(page).ToList();
			return elements.FirstOrDefault(e => kind(e) && Screen.NameOf(e, page) == name)
				?? elements.FirstOrDefault(e => kind(e) && (e as Entry)?.Placeholder == name)
				?? elements.FirstOrDefault(e => kind(e) && (e is Image || e is ImageButton) && Screen.IconOf(e) == name)
				?? (byAddress ? elements.FirstOrDefault(e => kind(e) && Screen.AddressOf(e, page) == name) : null);
		}

		private static Element FindByText(string text, List<Element> within)
		{
			Page page = FormsPlatform.Current.VisiblePage;
			foreach (Element element in within ?? Screen.Reachable(page))
			{
				if (Screen.TextOf(element) == text)
				{
					return element;
				}
				if (element is Label label && label.FormattedText != null)
				{
					Span span = label.FormattedText.Spans.FirstOrDefault(s => s.Text == text);
					if (span != null)
					{
						return span;
					}
				}
				if (element is SwipeView swipe)
				{
					SwipeItem item = Screen.SwipeItems(swipe).FirstOrDefault(s => s.Text == text);
					if (item != null)
					{
						return item;
					}
				}
			}
			return null;
		}

		private string Perform(Func<string> command)
		{
			string result;
			try
			{
				result = command();
			}
			catch (Exception ex)
			{
				Exception inner = ex is TargetInvocationException || ex is UiLoop.TargetInvocationFailure ? ex.InnerException ?? ex : ex;
				Phone.Report("crash: " + inner);
				result = null;
			}
			bool idle = WaitIdle();
			var lines = new List<string>();
			if (!string.IsNullOrEmpty(result))
			{
				lines.Add(result);
			}
			lines.AddRange(Phone.TakeEvents());
			if (!idle)
			{
				lines.Add("(still busy)");
			}
			return string.Join(Environment.NewLine, lines);
		}

		/// <summary>
		/// Waits until nothing is queued on the UI thread, no SOAP call or other HTTP request, timer
		/// (the app's short one-shot timers too) or background work runs and no busy indicator
		/// shows, or the app waits for the user (a dialog, the browser, the scanner). An async
		/// handler still awaiting then awaits the user too (a page it opened and waits to close).
		/// </summary>
		private bool WaitIdle()
		{
			Stopwatch waited = Stopwatch.StartNew();
			Stopwatch backgroundQuiet = Stopwatch.StartNew();
			while (waited.Elapsed < Timeout)
			{
				Thread.Sleep(5);
				if (_loop.HasQueuedWork || _loop.QuietMilliseconds < 20)
				{
					continue;
				}
				Tuple<bool, bool> state = _loop.Probe(() => Tuple.Create(WaitingForUser(), Screen.IsBusy(FormsPlatform.Current.VisiblePage)));
				if (state.Item1)
				{
					return true;
				}
				// A timer that just fired or a request that just ended hands its work on to another
				// thread: what runs in the background must stay quiet a moment too.
				if (_loop.HasPendingWork || UiLoop.BackgroundWorkRunning > 0 || UiLoop.TimersPending > 0 || UiLoop.WebRequestsRunning > 0)
				{
					backgroundQuiet.Restart();
					continue;
				}
				if (backgroundQuiet.ElapsedMilliseconds < 20)
				{
					continue;
				}
				if (!state.Item2 || _loop.QuietMilliseconds >= SettleTime.TotalMilliseconds)
				{
					return true;
				}
			}
			return false;
		}

		private static bool WaitingForUser()
		{
			return Phone.Dialogs.Count > 0 || Phone.BrowserUrl != null
				|| FormsPlatform.Current.VisiblePage?.GetType().Name == "ZXingScannerPage";
		}

		private T OnUi<T>(Func<T> read)
		{
			T result = default(T);
			_loop.Invoke(() => result = read());
			return result;
		}

		private void OnUi(Action action)
		{
			_loop.Invoke(action);
		}

		private static string Arg(List<string> args, int index)
		{
			return index < args.Count ? args[index] : string.Empty;
		}

		/// <summary>Words of a command line; "double quotes" keep spaces in one word.</summary>
		private static List<string> Split(string line)
		{
			var words = new List<string>();
			var word = new StringBuilder();
			bool quoted = false, any = false;
			foreach (char c in line)
			{
				if (c == '"')
				{
					quoted = !quoted;
					any = true;
				}
				else if (char.IsWhiteSpace(c) && !quoted)
				{
					if (any)
					{
						words.Add(word.ToString());
					}
					word.Clear();
					any = false;
				}
				else
				{
					word.Append(c);
					any = true;
				}
			}
			if (any)
			{
				words.Add(word.ToString());
			}
			return words;
		}
	}
}
