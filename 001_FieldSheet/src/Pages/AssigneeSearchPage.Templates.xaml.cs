#pragma warning disable 1591

namespace FieldSheet.Pages {
    using Ixrolia.Xamarin.CustomControls;
    using Ixrolia.Xamarin.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class AssigneeSearchPage : BasePage {
        
        /// <summary>
        /// Builds a list row that shows only the bound NameAndNumber text. Each row is built fresh
        /// per cell by the DataTemplate factory, so it shares no views between rows.
        /// </summary>
        private DataTemplate CreateNameAndNumberItemTemplate() {
            return new DataTemplate(() => {
                var nameAndNumberLabel = new Label {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 10, 0, 10),
                    Style = FindListTextStyle()
                };
                // Binds by property name, so every item in a list using this template needs a
                // NameAndNumber property; items without one show blank text.
                nameAndNumberLabel.SetBinding(Label.TextProperty, "NameAndNumber");
                
                var rowStackLayout = new StackLayout {
                    Orientation = StackOrientation.Horizontal
                };
                rowStackLayout.Children.Add(nameAndNumberLabel);
                
                var cellStackLayout = new StackLayout {
                    Spacing = 0
                };
                cellStackLayout.Children.Add(rowStackLayout);
                
                return new ViewCell {
                    View = cellStackLayout
                };
            });
        }
        
        /// <summary>
        /// Looks for the IxroliaListText style on the page first, then app-wide, so a page-level
        /// style overrides the app one. Returns null when neither holds it, or when the found value
        /// is not a Style, and the label keeps its default look.
        /// </summary>
        private Style FindListTextStyle() {
            object style;
            if (Resources != null && Resources.TryGetValue("IxroliaListText", out style)) {
                return style as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue("IxroliaListText", out style)) {
                return style as Style;
            }
            return null;
        }
    }
}
#pragma warning restore 1591
