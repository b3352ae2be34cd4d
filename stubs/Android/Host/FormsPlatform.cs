// Stand-in: the headless Xamarin.Forms platform that Forms.Init installs on the text-screen
// device (platform services on the UI loop, device info, system styles, dialogs that wait for the
// user, elements made platform-enabled, pages laid out on the screen and told when they appear,
// scroll views that scroll). Not an Android API.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Android.Host
{
	/// <summary>The Forms platform of the phone: one per started app.</summary>
	public class FormsPlatform
	{
		private Application _application;
		private Page _root;
		private Page _leaf;

		/// <summary>The platform Forms.Init installed last.</summary>
		public static FormsPlatform Current { get; private set; } = new FormsPlatform();

		/// <summary>The page on top: the last modal page, else the application's main page.</summary>
		public Page TopPage
		{
			get
			{
				if (_application == null)
				{
					return null;
				}
				return _application.NavigationProxy.ModalStack.LastOrDefault() ?? _application.MainPage;
			}
		}

		/// <summary>The page the user sees: the top page, through navigation, tabs and flyouts.</summary>
		public Page VisiblePage
		{
			get { return Leaf(TopPage); }
		}

		internal static void Install(Assembly appAssembly)
		{
			UiLoop loop = UiLoop.Main;
			MessagingCenter.Unsubscribe<Page, AlertArguments>(Current, Page.AlertSignalName);
			MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(Current, Page.ActionSheetSignalName);
			MessagingCenter.Unsubscribe<Page, PromptArguments>(Current, Page.PromptSignalName);
			loop.AfterEach -= Current.Sync;

			var platform = new FormsPlatform();
			Current = platform;
			LoadReferences(appAssembly, new HashSet<string>());
			Device.PlatformServices = new PlatformServices(loop);
			Device.Info = new PhoneInfo();
			Device.SetIdiom(TargetIdiom.Phone);
			Device.SetFlowDirection(FlowDirection.LeftToRight);
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
			loop.AfterEach += platform.Sync;

			MessagingCenter.Subscribe<Page, AlertArguments>(platform, Page.AlertSignalName, (page, a) =>
				Phone.Dialogs.Add(new PendingDialog("alert", a.Title, a.Message, new[] { a.Accept, a.Cancel },
					button => a.SetResult(button != null && button == a.Accept))));
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(platform, Page.ActionSheetSignalName, (page, a) =>
				Phone.Dialogs.Add(new PendingDialog("sheet", a.Title, null, new[] { a.Destruction }.Concat(a.Buttons ?? new string[0]).Concat(new[] { a.Cancel }),
					button => a.SetResult(button ?? a.Cancel))));
			MessagingCenter.Subscribe<Page, PromptArguments>(platform, Page.PromptSignalName, (page, a) =>
			{
				PendingDialog prompt = null;
				prompt = new PendingDialog("prompt", a.Title, a.Message, new[] { a.Accept, a.Cancel },
					button => a.SetResult(button != null && button != a.Cancel ? prompt.Text : null));
				prompt.Text = a.InitialValue ?? string.Empty;
				Phone.Dialogs.Add(prompt);
			});
		}

		/// <summary>The app's dependencies are loaded up front so DependencyService finds their [Dependency] types.</summary>
		private static void LoadReferences(Assembly assembly, HashSet<string> seen)
		{
			foreach (AssemblyName reference in assembly.GetReferencedAssemblies())
			{
				if (!seen.Add(reference.Name) || reference.Name.StartsWith("System") || reference.Name == "mscorlib" || reference.Name == "netstandard")
				{
					continue;
				}
				try
				{
					LoadReferences(Assembly.Load(reference), seen);
				}
				catch (IOException)
				{
				}
			}
		}

		internal void Attach(Application application)
		{
			_application = application;
			_root = _leaf = null;
			application.DescendantAdded += (s, e) => Watch(e.Element);
			Watch(application);
			Sync();
		}

		/// <summary>Back as the Android platform handles it; false when no page used it.</summary>
		public bool SendBackButtonPressed()
		{
			if (_application == null)
			{
				return false;
			}
			IReadOnlyList<Page> modals = _application.NavigationProxy.ModalStack;
			if (modals.Count > 0)
			{
				if (!modals[modals.Count - 1].SendBackButtonPressed())
				{
					_application.MainPage.Navigation.PopModalAsync();
				}
				return true;
			}
			return _application.MainPage != null && _application.MainPage.SendBackButtonPressed();
		}

		/// <summary>
		/// After each piece of UI work: every page in use is platform-enabled (so its alerts are sent)
		/// and the page that came into view appears, the one that left disappears.
		/// </summary>
		private void Sync()
		{
			if (_application == null || Application.Current != _application)
			{
				return;
			}
			foreach (Page page in Pages(_application.MainPage).Concat(_application.NavigationProxy.ModalStack.SelectMany(Pages)))
			{
				((IVisualElementController)page).IsPlatformEnabled = true;
			}
			// The main page and each modal page fill the window; a navigation page's pages sit below its toolbar.
			foreach (Page page in new[] { _application.MainPage }.Concat(_application.NavigationProxy.ModalStack).Where(p => p != null && p.Bounds != Window))
			{
				if (page is NavigationPage)
				{
					page.ContainerArea = new Rectangle(0, ToolbarHeight, Window.Width, Window.Height - ToolbarHeight);
				}
				page.Layout(Window);
			}
			Page root = TopPage;
			Page leaf = Leaf(root);
			if (root != _root)
			{
				Page oldRoot = _root, oldLeaf = _leaf;
				_root = root;
				_leaf = leaf;
				oldRoot?.SendDisappearing();
				oldLeaf?.SendDisappearing();
				root?.SendAppearing();
			}
			else if (leaf != _leaf)
			{
				Page oldLeaf = _leaf;
				_leaf = leaf;
				oldLeaf?.SendDisappearing();
				leaf?.SendAppearing();
			}
		}

		private static IEnumerable<Page> Pages(Page page)
		{
			if (page == null)
			{
				yield break;
			}
			yield return page;
			IEnumerable<Page> children = page is NavigationPage navigation ? navigation.Navigation.NavigationStack
				: page is MultiPage<Page> multi ? multi.Children
				: page is FlyoutPage flyout ? new[] { flyout.Flyout, flyout.Detail }
				: Enumerable.Empty<Page>();
			foreach (Page child in children.ToList())
			{
				foreach (Page descendant in Pages(child))
				{
					yield return descendant;
				}
			}
		}

		private static Page Leaf(Page page)
		{
			while (page is IPageContainer<Page> container && container.CurrentPage != null)
			{
				page = container.CurrentPage;
			}
			if (page is FlyoutPage flyout)
			{
				return Leaf(flyout.IsPresented ? flyout.Flyout : flyout.Detail);
			}
			return page;
		}

		/// <summary>
		/// Each element added gets its (invisible) renderer, so Forms lays it out; a scroll view scrolls
		/// where the app asks it to.
		/// </summary>
		private static void Watch(Element element)
		{
			if (element is VisualElement visual)
			{
				((IVisualElementController)visual).IsPlatformEnabled = true;
			}
			if (element is ScrollView scrollView)
			{
				((IScrollViewController)scrollView).ScrollToRequested -= ScrollRequested;
				((IScrollViewController)scrollView).ScrollToRequested += ScrollRequested;
			}
			foreach (Element child in ((IElementController)element).LogicalChildren)
			{
				Watch(child);
			}
		}

		/// <summary>
		/// A scroll request moves the scroll view to the element's or the given position (once the
		/// layout queued before it is done), which raises Scrolled as the native view does, then finishes.
		/// </summary>
		private static void ScrollRequested(object sender, ScrollToRequestedEventArgs e)
		{
			var scrollView = (ScrollView)sender;
			UiLoop.Main.Post(() =>
			{
				ScrollTo(scrollView, e.Mode == ScrollToMode.Element ? scrollView.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY));
				((IScrollViewController)scrollView).SendScrollFinished();
			});
		}

		/// <summary>Scrolls as far as the content goes, in the scroll view's own direction(s).</summary>
		public static void ScrollTo(ScrollView scrollView, Point position)
		{
			double x = scrollView.Orientation == ScrollOrientation.Vertical ? 0 : Math.Max(0, Math.Min(position.X, scrollView.ContentSize.Width - scrollView.Width));
			double y = scrollView.Orientation == ScrollOrientation.Horizontal ? 0 : Math.Max(0, Math.Min(position.Y, scrollView.ContentSize.Height - scrollView.Height));
			((IScrollViewController)scrollView).SetScrolledPosition(x, y);
		}

		private class PlatformServices : IPlatformServices
		{
			private readonly UiLoop _loop;

			public PlatformServices(UiLoop loop)
			{
				_loop = loop;
			}

			public bool IsInvokeRequired { get { return !_loop.IsUiThread; } }

			public OSAppTheme RequestedTheme { get { return OSAppTheme.Light; } }

			public string RuntimePlatform { get { return Device.Android; } }

			public void BeginInvokeOnMainThread(Action action)
			{
				_loop.Post(action);
			}

			public Ticker CreateTicker()
			{
				return new LoopTicker(_loop);
			}

			public Assembly[] GetAssemblies()
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}

			public string GetHash(string input)
			{
				return GetMD5Hash(input);
			}

			public string GetMD5Hash(string input)
			{
				using (MD5 md5 = MD5.Create())
				{
					return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
				}
			}

			/// <summary>Android's text sizes in scaled pixels.</summary>
			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size)
				{
					case NamedSize.Micro: return 10;
					case NamedSize.Small: return 14;
					case NamedSize.Medium: return 17;
					case NamedSize.Large: return 22;
					case NamedSize.Body: return 16;
					case NamedSize.Caption: return 12;
					case NamedSize.Header: return 96;
					case NamedSize.Subtitle: return 16;
					case NamedSize.Title: return 24;
					default: return 14;
				}
			}

			public Color GetNamedColor(string name)
			{
				return Color.Default;
			}

			public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
			{
				using (var client = new HttpClient())
				{
					HttpResponseMessage response = await client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
					return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
				}
			}

			public IIsolatedStorageFile GetUserStoreForApplication()
			{
				throw new NotSupportedException("The phone has no isolated storage; the app keeps its files in its data folder.");
			}

			/// <summary>Device.OpenUri: a VIEW intent, as Android's platform sends.</summary>
			public void OpenUriAction(Uri uri)
			{
				Phone.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())));
			}

			public void StartTimer(TimeSpan interval, Func<bool> callback)
			{
				_loop.TimerStarted();
				Timer timer = null;
				timer = new Timer(_ => _loop.Post(() =>
				{
					bool again = false;
					try
					{
						again = callback();
					}
					finally
					{
						if (again)
						{
							timer.Change(interval, Timeout.InfiniteTimeSpan);
						}
						else
						{
							timer.Dispose();
							_loop.TimerStopped();
						}
					}
				}), null, interval, Timeout.InfiniteTimeSpan);
			}

			public void QuitApplication()
			{
				Phone.CurrentActivity?.FinishAffinity();
			}

			/// <summary>Nothing is measured on the text screen.</summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			{
				return new SizeRequest(new Size(0, 0));
			}
		}

		private class LoopTicker : Ticker
		{
			private readonly UiLoop _loop;
			private Timer _timer;

			public LoopTicker(UiLoop loop)
			{
				_loop = loop;
			}

			protected override void EnableTimer()
			{
				_loop.TimerStarted();
				_timer = new Timer(_ => _loop.Post(() => SendSignals()), null, 16, 16);
			}

			protected override void DisableTimer()
			{
				_timer?.Dispose();
				_timer = null;
				_loop.TimerStopped();
			}
		}

		/// <summary>The app's window: the screen below Android's 24 dp status bar.</summary>
		private static readonly Rectangle Window = new Rectangle(0, 0, 411, 731 - 24);

		private const double ToolbarHeight = 56;

		/// <summary>A 411 x 731 dp phone held upright.</summary>
		private class PhoneInfo : DeviceInfo
		{
			public override Size PixelScreenSize { get { return new Size(1080, 1920); } }

			public override Size ScaledScreenSize { get { return new Size(411, 731); } }

			public override double ScalingFactor { get { return 2.625; } }
		}

		/// <summary>The Device.Styles every Forms platform provides.</summary>
		private class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources()
			{
				var dictionary = new ResourceDictionary();
				dictionary[Device.Styles.TitleStyleKey] = LabelStyle(24);
				dictionary[Device.Styles.SubtitleStyleKey] = LabelStyle(16);
				dictionary[Device.Styles.BodyStyleKey] = LabelStyle(16);
				dictionary[Device.Styles.CaptionStyleKey] = LabelStyle(12);
				dictionary[Device.Styles.ListItemTextStyleKey] = LabelStyle(16);
				dictionary[Device.Styles.ListItemDetailTextStyleKey] = LabelStyle(14);
				return dictionary;
			}

			private static Style LabelStyle(double fontSize)
			{
				return new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = fontSize } } };
			}
		}
	}
}
