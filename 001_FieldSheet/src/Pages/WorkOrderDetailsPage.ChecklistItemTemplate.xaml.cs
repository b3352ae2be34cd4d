/*
 * Builds the per-row template for the page's checklist list in code. Each row shows an item's
 * description, its comment with an edit button, and a Pass/Fail/N/A radio group two-way bound to
 * the item's status. Styles are looked up by key, first in the page's resources and then in the
 * application's. Clicks on the edit button and the radio buttons go to the page's
 * EditCommentButton_Clicked and CompletedStatusRadioButton_Clicked handlers.
 */
using System.ComponentModel;
using FieldSheet.Behaviors;
using FieldSheet.CustomControls;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Plugin.InputKit.Shared.Controls;
using Plugin.Media.Abstractions;
using Ixrolia.Xamarin.CustomControls;
using Ixrolia.Xamarin.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Net.Mobile.Forms;
using InputKitRadioButton = Plugin.InputKit.Shared.Controls.RadioButton;

namespace FieldSheet.Pages
{
    public partial class WorkOrderDetailsPage : BasePage
    {
        private DataTemplate CreateChecklistItemTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own
            // controls and its own handler subscriptions.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(0, 15, 0, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The 0.85/0.15 star split only matters for children placed in a single column;
                // the content stack below spans both columns and takes the full width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.85, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.15, GridUnitType.Star) });

                var contentStack = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(contentStack, 0);
                Grid.SetColumn(contentStack, 0);
                Grid.SetColumnSpan(contentStack, 2);

                var descriptionLabel = new Label
                {
                    Style = FindStyle("IxroliaCheckBoxLabelText"),
                    VerticalOptions = LayoutOptions.Center
                };
                // Bindings resolve by property name against the row's BindingContext, which is the
                // list item shown in that row.
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                contentStack.Children.Add(descriptionLabel);

                var commentStack = new StackLayout { Orientation = StackOrientation.Horizontal };

                var commentLabel = new Label
                {
                    Style = FindStyle("IxroliaListText"),
                    VerticalOptions = LayoutOptions.Center
                };
                commentLabel.SetBinding(Label.TextProperty, "Comment");
                commentStack.Children.Add(commentLabel);

                var editCommentButton = new ImageButton
                {
                    Source = ImageSource.FromFile("ic_edit_black_24dp.png"),
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.Center
                };
                // Every row's button shares this one handler, so the handler must tell rows apart
                // through the sender, which inherits the row's BindingContext.
                editCommentButton.Clicked += EditCommentButton_Clicked;
                commentStack.Children.Add(editCommentButton);

                contentStack.Children.Add(commentStack);

                var statusStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, 5, 0, 10)
                };

                var statusGroup = new RadioButtonGroupView { Orientation = StackOrientation.Horizontal };
                // The group exchanges the Value strings of its buttons ("PASS", "FAIL", "NA") with
                // CompletedStatus. Choosing a button writes its string back to the item, and an
                // item whose status holds one of these strings shows that button as checked.
                statusGroup.SetBinding(RadioButtonGroupView.SelectedItemProperty, "CompletedStatus", BindingMode.TwoWay);

                var passRadioButton = new InputKitRadioButton
                {
                    Text = "Pass",
                    Margin = new Thickness(0, 0, 20, 0),
                    Color = Color.FromRgb(104, 172, 91),
                    Value = "PASS",
                    CheckedImage = ImageSource.FromFile("ic_check_circle_black_24dp")
                };
                // This handler fires on click in addition to the two-way binding update, so it
                // runs alongside the status change rather than instead of it.
                passRadioButton.Clicked += CompletedStatusRadioButton_Clicked;
                statusGroup.Children.Add(passRadioButton);

                var failRadioButton = new InputKitRadioButton
                {
                    Text = "Fail",
                    Margin = new Thickness(0, 0, 20, 0),
                    Color = Color.FromRgb(223, 95, 54),
                    Value = "FAIL",
                    CheckedImage = ImageSource.FromFile("ic_error_black_24dp")
                };
                failRadioButton.Clicked += CompletedStatusRadioButton_Clicked;
                statusGroup.Children.Add(failRadioButton);

                // This button has no right margin because it is the last one in the group.
                var notApplicableRadioButton = new InputKitRadioButton
                {
                    Text = "N/A",
                    Color = Color.FromRgb(31, 88, 150),
                    Value = "NA",
                    CheckedImage = ImageSource.FromFile("ic_remove_circle_black_24dp")
                };
                notApplicableRadioButton.Clicked += CompletedStatusRadioButton_Clicked;
                statusGroup.Children.Add(notApplicableRadioButton);

                statusStack.Children.Add(statusGroup);
                contentStack.Children.Add(statusStack);

                grid.Children.Add(contentStack);

                // The grid is wrapped in a ViewCell because a ListView's data template must
                // produce a cell, not a bare view.
                return new ViewCell { View = grid };
            });
        }

        /// <summary>
        /// Page resources are checked first, so a page-level entry overrides an application entry
        /// with the same key.
        /// </summary>
        private Style FindStyle(string key)
        {
            // If the page holds the key but its value is not a Style, the "as" cast yields null
            // and the application resources are not consulted. For example, a page Color stored
            // under "IxroliaListText" returns null even when the application defines a Style with
            // that key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value as Style;

            // Application.Current can be null, so the null-conditional check avoids an exception
            // when there is no running application.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            // Callers assign this result straight to a Style property, so an unknown key leaves
            // the label with its default look rather than throwing.
            return null;
        }
    }
}
