/*
 * Builds the row templates for the page's lists. Both empty-list row builders share one
 * message-label template, and search matches get a formatted-text row. Styles are looked up in the
 * page's resources first, then the application's.
 */
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using FieldSheet.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZXing.Net.Mobile.Forms;
using Application = Xamarin.Forms.Application;

namespace FieldSheet.Pages
{
    public partial class HomePage : BasePage
    {
        // Row shown by the all work orders list when it has no rows.
        private DataTemplate CreateWorkOrdersNoRowsItemTemplate()
        {
            return CreateNoRowsMessageItemTemplate();
        }

        // Row shown by the emergency work orders list when it has no rows.
        private DataTemplate CreateEmergencyWorkOrdersNoRowsItemTemplate()
        {
            return CreateNoRowsMessageItemTemplate();
        }

        private DataTemplate CreateNoRowsMessageItemTemplate()
        {
            // The factory runs once per row, so each row gets its own label, whose text is bound
            // to the row item's Message property.
            return new DataTemplate(() =>
            {
                var messageLabel = new Label
                {
                    Margin = new Thickness(20, 0, 20, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                messageLabel.SetBinding(Label.TextProperty, "Message");
                // If the key is in neither resource dictionary, null is assigned and the label
                // keeps its default look.
                messageLabel.Style = FindPageStyle("IxroliaDataText");

                return new ViewCell { View = messageLabel };
            });
        }

        // Row of the search matches list; each item is bound as formatted text.
        private DataTemplate CreateSearchMatchItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var matchLabel = new Label();
                // "." binds the row item itself, so items are expected to be FormattedString
                // values.
                matchLabel.SetBinding(Label.FormattedTextProperty, ".");

                return new ViewCell { View = matchLabel };
            });
        }

        private Style FindPageStyle(string key)
        {
            object value;
            // A page key hides an app key of the same name. A non-Style value found here returns
            // null rather than falling through.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }
    }
}
