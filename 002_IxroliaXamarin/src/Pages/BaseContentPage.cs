/*
 * Provides a base Xamarin.Forms page that builds its toolbar, font-size resources, network status
 * icon and a busy overlay for derived pages. The constructor adds the toolbar items. Each
 * OnAppearing reloads the baseline font size from app settings, rebuilds the size resources, adds
 * the busy overlay on the first appearance only, and then checks connectivity. The network item's
 * icon changes only when connectivity flips, and each flip calls NetworkStatusChanged. Derived
 * pages must set Content to an AbsoluteLayout before they first appear, and can hook in through
 * the virtual toolbar, title and overflow-menu methods.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace Ixrolia.Xamarin.Pages
{
    public class BaseContentPage : ContentPage
    {
        /// <summary>
        /// Holds the thread that ran the constructor.
        /// </summary>
        protected readonly Thread _uiThread;

        protected bool HasOnAppearingRunAtLeastOnce { get; set; }

        protected bool IsNetworkConnected { get; set; } = true;
        protected CustomToolbarItem NetworkStatusToolbarItem;
        protected bool ShowOverflowMenu { get; set; } = true;
        protected bool EnableBackNavigation { get; set; } = true;
        /// <summary>
        /// The value -1 means "not set"; OnAppearing replaces it with DefaultBaselineFontSize.
        /// </summary>
        protected int BaselineFontSize { get; set; } = -1;

        public const int DefaultBaselineFontSize = 12;
		private List<string> _overflowMenuItems = new List<string>();

		protected BaseContentPage(bool showOverflowMenu, bool enableBackNavigation)
		{
			_uiThread = Thread.CurrentThread;
			ShowOverflowMenu = showOverflowMenu;
			EnableBackNavigation = enableBackNavigation;

			// When back navigation is disabled, the back button is hidden here and
			// OnBackButtonPressed also swallows hardware back presses.
			if (EnableBackNavigation)
			{
				NavigationPage.SetHasBackButton(this, true);
			}
			else
			{
				NavigationPage.SetHasBackButton(this, false);
			}

			global::Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
			NavigationPage.SetBackButtonTitle(this, string.Empty);

			// AddToolbarItems calls the virtual AddAdditionalToolbarItems, so an override runs
			// before the derived constructor body has run.
			AddToolbarItems();
		}

		/// <summary>
		/// Base OnAppearing is called only after the network check has been awaited.
		/// </summary>
		protected override async void OnAppearing()
		{
			var BaselineFontSizeKey =
				((IIxroliaApp) Application.Current).AppSettingsKeys.BaselineFontSizeKey;
			BaselineFontSize = ((IIxroliaApp) Application.Current).AppSettings.GetSettingIntValue(BaselineFontSizeKey);
			// A stored value of -1 is treated as unset, so the page falls back to 12.
			if (BaselineFontSize == -1)
			{
				BaselineFontSize = DefaultBaselineFontSize;
			}

			ResetFontSizeResources(BaselineFontSize);

			// The overlay controls are added once, because adding them on every appearance would
			// stack duplicate children in the layout.
			if (!HasOnAppearingRunAtLeastOnce)
			{
				AddActivityIndicatorControls();

				ConfigurePageTitle();

				HasOnAppearingRunAtLeastOnce = true;
			}

			await TestNetwork();

			base.OnAppearing();
		}

		/// <summary>
		/// Derives every size from the baseline. For example, a baseline of 12 gives Small 12,
		/// Medium 13, Large 14, ExtraLarge 18, ExtraExtraLarge 24, and a list-entry top spacing of
		/// 8. ExtraExtraLarge adds the constant 12 as an offset rather than scaling it.
		/// </summary>
		protected void ResetFontSizeResources(int baselineFontSize)
		{
			Resources["FontSizeSmall"] = baselineFontSize;
			Resources["FontSizeMedium"] = baselineFontSize + 1;
			Resources["FontSizeLarge"] = baselineFontSize + 2;
			Resources["FontSizeExtraLarge"] = baselineFontSize + 6;
			Resources["FontSizeExtraExtraLarge"] = baselineFontSize + DefaultBaselineFontSize;
			Resources["ListEntryTopMarginHeightRequest"] = baselineFontSize - 4;
			Resources["ListEntryBottomMargin"] =
				new Thickness(0, baselineFontSize - 4, 0, 0);
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true marks the press as handled, so the page stays put when back
			// navigation is disabled.
			return !EnableBackNavigation || base.OnBackButtonPressed();
		}

		/// <summary>
		/// Reacts only to transitions against the cached IsNetworkConnected. The cache starts as
		/// true, so a first check while online changes nothing, and a first check while offline
		/// sets the offline icon and raises NetworkStatusChanged once.
		/// </summary>
		protected async Task<bool> TestNetwork()
		{
			var isNetworkConnected = await NetworkTestUtility.Instance.TestNetworkConnectivity();

			if (isNetworkConnected)
			{
				if (!IsNetworkConnected)
				{
					NetworkStatusToolbarItem.Icon = null;
					NetworkStatusToolbarItem.TintColor = Color.White;

					IsNetworkConnected = true;
					await NetworkStatusChanged();
				}
			}
			else
			{
				if (IsNetworkConnected)
				{
					NetworkStatusToolbarItem.Icon = "ic_cloud_off_outline_white_24dp.png";
					IsNetworkConnected = false;
					await NetworkStatusChanged();
				}
			}

			// Returns the utility's own IsNetworkConnected property, not the local result.
			return NetworkTestUtility.Instance.IsNetworkConnected;
		}

		/// <summary>
		/// Sets the toolbar order: the network status item first, then the items a subclass adds,
		/// then the overflow item last when it is enabled.
		/// </summary>
		private void AddToolbarItems()
		{
			NetworkStatusToolbarItem = new CustomToolbarItem();
			// Tapping the status item runs a fresh connectivity check.
			NetworkStatusToolbarItem.Clicked += NetworkStatusToolbarItem_Clicked;
			ToolbarItems.Add(NetworkStatusToolbarItem);

			AddAdditionalToolbarItems();

			if (ShowOverflowMenu)
			{
				var overflowMenuToolbarItem = new CustomToolbarItem();
				overflowMenuToolbarItem.Clicked += OverflowMenuToolbarItem_Clicked;
				overflowMenuToolbarItem.Icon = "ic_more_vert_white_24dp.png";
				ToolbarItems.Add(overflowMenuToolbarItem);
			}
		}

		private async void NetworkStatusToolbarItem_Clicked(object sender, EventArgs e)
		{
			await TestNetwork();
		}

		protected virtual async Task<object> NetworkStatusChanged()
		{
			return new TaskCompletionSource<object>();
		}

		protected virtual void AddAdditionalToolbarItems()
		{
		}


		protected List<string> OverflowMenuItems {
            get { return _overflowMenuItems; }
            set { _overflowMenuItems = value; }
        }

        /// <summary>
        /// The action sheet has an empty title and a "Cancel" button. Whatever text comes back,
        /// including "Cancel", is passed on to DispatchOverflowMenuToolbarItem.
        /// </summary>
        protected virtual async void OverflowMenuToolbarItem_Clicked(object sender, EventArgs e)
        {
            string action = await DisplayActionSheet("", "Cancel", null, OverflowMenuItems.ToArray());
            DispatchOverflowMenuToolbarItem(action);
        }

        /// <summary>
        /// Subclasses override this to act on the chosen menu text; the base version does nothing.
        /// </summary>
        protected virtual async void DispatchOverflowMenuToolbarItem(String menuText)
        {
        }

        #region "Optional methods for subclasses"

        public virtual void ConfigurePageTitle()
		{
		}

        #endregion

        #region "Activity Indicator"

        public StackLayout ActivityIndicatorStackLayout { get; set; }

        public ContentView ActivityIndicatorOverlayBackgroundContentView { get; set; }

        /// <summary>
        /// RaiseActivityIndicatorToTop moves the acitvity indicator to the top of the content stack,
        /// which is important when it is on a tabbed or drilldown page that has several controls on tit.
        /// Such pages should manually invoke RaiseActivityIndicatorToTop before making a call to
        /// ActivityIndicatorUtilty.ShowActivityIndicator
        /// </summary>
        /// <returns></returns>
        protected async Task RaiseActivityIndicatorToTop()
        {
            // The overlay and indicator use proportional full-page bounds, which only an
            // AbsoluteLayout provides here.
            if (!(Content is AbsoluteLayout))
            {
                throw new Exception(
                    $"All pages derived from {nameof(BaseContentPage)} must have an AbsoluteLayout as contents");
            }

            var mainAbsoluteLayout = (AbsoluteLayout)Content;

            if (mainAbsoluteLayout == null)
            {
                return;
            }

            mainAbsoluteLayout.RaiseChild(ActivityIndicatorOverlayBackgroundContentView);
            mainAbsoluteLayout.RaiseChild(ActivityIndicatorStackLayout);

            await Task.Yield();
        }

        /// <summary>
        /// Called from the first OnAppearing, so Content must already be an AbsoluteLayout by then
        /// or this throws.
        /// </summary>
        public void AddActivityIndicatorControls()
        {
            if (!(Content is AbsoluteLayout))
            {
                throw new Exception(
                    $"All pages derived from {nameof(BaseContentPage)} must have an AbsoluteLayout as contents");
            }

            var mainAbsoluteLayout = (AbsoluteLayout)Content;

            if (mainAbsoluteLayout == null)
            {
                return;
            }

            // Used to disable UI while background processes / webservice calls occur (by consuming tap gestures),
            // while providing visual feedback that the page is busy.
            var overlayBackgroundContentView = new ContentView
            {
                BackgroundColor = Color.FromHex("#40F0F0F0")
            };
            ActivityIndicatorOverlayBackgroundContentView = overlayBackgroundContentView;

            // The overlay is added before the indicator stack, so the stack is drawn above it.
            mainAbsoluteLayout.Children.Add(ActivityIndicatorOverlayBackgroundContentView);

            // Bounds (0,0,1,1) with AbsoluteLayoutFlags.All make the view cover the whole layout
            // proportionally.
            AbsoluteLayout.SetLayoutBounds(ActivityIndicatorOverlayBackgroundContentView,
                new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ActivityIndicatorOverlayBackgroundContentView,
                AbsoluteLayoutFlags.All);
            // Visibility follows a ShowActivityIndicator property on the page's BindingContext.
            overlayBackgroundContentView.SetBinding(IsVisibleProperty, "ShowActivityIndicator");

            var stackLayout = new StackLayout
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    new ActivityIndicator
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HeightRequest = 40,
                        IsRunning = true
                    }
                }
            };
            ActivityIndicatorStackLayout = stackLayout;

            AbsoluteLayout.SetLayoutBounds(ActivityIndicatorStackLayout,
                new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ActivityIndicatorStackLayout,
                AbsoluteLayoutFlags.All);
            ActivityIndicatorStackLayout.SetBinding(IsVisibleProperty, "ShowActivityIndicator");

            mainAbsoluteLayout.Children.Add(ActivityIndicatorStackLayout);
        }

        #endregion

        #region "Platform specific functionality accessed via DependencyService"

        protected IKeyboardUtility KeyboardUtility
        {
            // The platform service is resolved on first use and cached; a null result is not
            // cached, so it is looked up again on the next access.
            get { return _keyboardUtility ?? (_keyboardUtility = DependencyService.Get<IKeyboardUtility>()); }
        }

        private IKeyboardUtility _keyboardUtility;

        #endregion
    }
}
