/*
 * Builds in code the list cell for one checklist row on the work order details page. A grid holds
 * a horizontal layout with a checkbox bound two-way to IsCompleted, next to a vertical stack with
 * the description label above the comment label. LoadDataTemplate returns that cell, whose
 * bindings resolve against the row's item, and checkbox changes also reach
 * checklistItemCheckBox_ValueChanged.
 */
using FieldSheet;
using Xamarin.Forms;
using Esri.ArcGISRuntime.Geometry;
using Ixrolia.Xamarin;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        #region DataTemplates

        /// <summary>
        /// Each call builds new controls, so rows never share a checkbox or label.
        /// </summary>
        private object LoadDataTemplate()
        {
            RowDefinition titleRow = new RowDefinition() { Height = GridLength.Auto };
            // Star widths split the free width 85:15, so 400 units give 340 and 60.
            ColumnDefinition commentColumn = new ColumnDefinition() { Width = new GridLength(0.85, GridUnitType.Star) };
            ColumnDefinition paddingColumn = new ColumnDefinition() { Width = new GridLength(0.15, GridUnitType.Star) };
            Grid grid = new Grid()
            {
                RowDefinitions = { titleRow },
                ColumnDefinitions = { commentColumn, paddingColumn },
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(0, 15, 0, 0)
            };

            StackLayout titleStackLayout = new StackLayout() { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.Center };

            StackLayout commentLayout = new StackLayout() { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(commentLayout, 0);
            Grid.SetColumn(commentLayout, 0);
            // Spanning both columns lets the row content use the full width, so the 15% column
            // reserves no space for it.
            Grid.SetColumnSpan(commentLayout, 2);
            grid.Children.Add(commentLayout);

            Ixrolia.Xamarin.CustomControls.CheckBox checklistItemCheckBox = new Ixrolia.Xamarin.CustomControls.CheckBox() { VerticalOptions = LayoutOptions.Start };
            checklistItemCheckBox.ValueChanged += checklistItemCheckBox_ValueChanged;
            checklistItemCheckBox.SetBinding(Ixrolia.Xamarin.CustomControls.CheckBox.ValueProperty, new Binding("IsCompleted") { Mode = BindingMode.TwoWay });

            commentLayout.Children.Add(checklistItemCheckBox);
            commentLayout.Children.Add(titleStackLayout);

            // The style keys are looked up in the application resources each time a cell is built,
            // and a missing key throws there.
            Label descriptionLabel = new Label() { VerticalOptions = LayoutOptions.Center, Style = (Style)Application.Current.Resources["IxroliaCheckBoxLabelText"] };
            Label commentCheckboxLabel = new Label() { VerticalOptions = LayoutOptions.Center, Style = (Style)Application.Current.Resources["IxroliaListText"] };

            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            commentCheckboxLabel.SetBinding(Label.TextProperty, "Comment");
            commentCheckboxLabel.SetValue(Label.VerticalOptionsProperty, LayoutOptions.Center);

            // If Comment is null, the Length path cannot resolve, so the fallback "0" is used and
            // the trigger matches.
            DataTrigger dataTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Comment.Length") { FallbackValue = "0" },
                Value = "0"
            };
            // MaxLines is 0 only while the trigger matches and returns to its earlier value once
            // Comment has length.
            dataTrigger.Setters.Add(new Setter() { Property = Label.MaxLinesProperty, Value = 0 });
            commentCheckboxLabel.Triggers.Add(dataTrigger);

            descriptionLabel.SetValue(Label.VerticalOptionsProperty, LayoutOptions.Center);
            titleStackLayout.Children.Add(descriptionLabel);
            titleStackLayout.Children.Add(commentCheckboxLabel);

            // The grid is wrapped in a ViewCell so it can serve as a list row.
            ViewCell viewCell = new ViewCell { View = grid };
            return viewCell;
        }

        #endregion
    }
}
