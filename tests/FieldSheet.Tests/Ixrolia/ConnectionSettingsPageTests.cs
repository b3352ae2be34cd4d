/*
 * Drives the connection settings page off-device by setting the URL entry's text and then toggling
 * its focus as a renderer would, so the page's handling runs when the entry loses focus. The page
 * is built with the end point name it appends to a typed address. Alerts the page raises are
 * caught through MessagingCenter.
 */
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace FieldSheet.Tests.IxroliaXamarin
{
    /// <summary>
    /// The web service address the user types on the connection settings page.
    /// </summary>
    public class ConnectionSettingsPageTests
    {
        readonly ConnectionSettingsPage _page;
        readonly CustomEntry _urlEntry;

        public ConnectionSettingsPageTests()
        {
            TestPlatform.Init();
            _page = new ConnectionSettingsPage("WorkOrderService.svc") { IsPlatformEnabled = true };
            _urlEntry = _page.FindByName<CustomEntry>("urlEntry");
        }

        /// <summary>
        /// IsFocused can only be set through its property key from the renderer side. The
        /// true-then-false pair gives the entry a focus loss, and the asserts after each call see
        /// the page's result.
        /// </summary>
        void TypeUrl(string url)
        {
            _urlEntry.Text = url;
            ((IElementController)_urlEntry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            ((IElementController)_urlEntry).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        [Fact]
        public void TypedAddressGetsTheEndPointAppendedOnce()
        {
            TypeUrl("http://127.0.0.1:9");
            Assert.Equal("http://127.0.0.1:9/WorkOrderService.svc", _urlEntry.Text);

            // The end point is already present here in a different letter case, so the comparison
            // ignores case and nothing is appended a second time.
            TypeUrl("http://127.0.0.1:9/workorderservice.SVC");
            Assert.Equal("http://127.0.0.1:9/workorderservice.SVC", _urlEntry.Text);
        }

        [Fact]
        public void BlankAddressIsRefusedAsRequired()
        {
            string alert = null;
            // The alert is answered false at once, so the page's awaited alert completes and its
            // message is recorded. Unsubscribing in finally keeps the handler from lingering in
            // MessagingCenter for later tests.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, arguments) =>
            {
                alert = arguments.Message;
                arguments.SetResult(false);
            });
            try
            {
                TypeUrl("  ");
            }
            finally
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            }

            Assert.Equal("Url is required.", alert);
            // The blank address is refused but left in the entry exactly as typed.
            Assert.Equal("  ", _urlEntry.Text);
        }
    }
}
