/*
 * Builds, in code, a Xamarin.Forms ViewCell whose controls bind to properties of each row's item:
 * number, status, description, dates, priority, address, state icons, pending actions and search
 * matches. LoadDataTemplate creates the whole control tree on every call. It resolves styles,
 * converters and a tint colour once, through FindResource, which searches the parentValues entries
 * in array order and then the application resources. Keys attached with SetDynamicResource are not
 * resolved here; the framework looks them up and tracks them on the elements themselves. The
 * private helpers are used only while the template is being built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Ixrolia.Xamarin;
using FieldSheet.Services;

namespace FieldSheet.ResourceDictionaries
{
    public partial class WorkOrdersDataTemplate : ResourceDictionary
    {
        private sealed partial class WorkOrderCellLoader
        {
            /// <summary>
            /// The dictionaries the cell's resources are looked up in, nearest first.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Each call returns a new, independent cell whose root is a vertical stack. Its
            /// bindings have no source, so they resolve against whatever BindingContext the hosting
            /// list gives the cell. Values found through GetStyle, GetConverter and FindResource
            /// are fixed when this method runs, so later edits to those dictionaries do not reach
            /// cells that already exist.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                var root = new StackLayout
                {
                    Margin = new Thickness(15, 8, 10, 0),
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var topSpacer = new Label
                {
                    Text = " ",
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = Device.RuntimePlatform == Device.iOS ? 8d : 0d
                };
                root.Children.Add(topSpacer);

                // A horizontal row with the number at the start; the status stack is pushed to the
                // far end by EndAndExpand.
                var header = new StackLayout
                {
                    Spacing = 3,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var numberLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = GetStyle("IxroliaListLesserText")
                };
                numberLabel.SetBinding(Label.TextProperty, new Binding("Number"));
                header.Children.Add(numberLabel);

                var statusLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Spacing = 0
                };

                var statusLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = GetStyle("IxroliaListLesserText")
                };
                // If no converter is registered under this key, GetConverter returns null and the
                // binding is built with no converter.
                statusLabel.SetBinding(Label.TextProperty, new Binding("Status", converter: GetConverter("EnumToDescriptionConverter")));
                statusLayout.Children.Add(statusLabel);

                var pendingWorkFlowLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.NoWrap,
                    Style = GetStyle("IxroliaListLesserText")
                };
                // StringFormat wraps the bound message, so a message "abc" is shown as " **abc".
                // Visibility is a second binding to the same property through the converter found
                // under the given key.
                pendingWorkFlowLabel.SetBinding(Label.TextProperty, new Binding("PendingWorkFlowMessage", stringFormat: " **{0}"));
                pendingWorkFlowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PendingWorkFlowMessage", converter: GetConverter("StringToBooleanConverter")));
                statusLayout.Children.Add(pendingWorkFlowLabel);

                header.Children.Add(statusLayout);
                root.Children.Add(header);

                var descriptionLabel = new Label
                {
                    Margin = new Thickness(0, 3, 0, 3),
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    Style = GetStyle("IxroliaListText")
                };
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Description"));
                root.Children.Add(descriptionLabel);

                var detailGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill
                };
                // Star widths of 0.8 and 0.2 split the space 4:1, so 300 units of free width give
                // 240 to the details and 60 to the icons.
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
                detailGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.2, GridUnitType.Star) });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var detailLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(detailLayout, 0);
                Grid.SetRow(detailLayout, 0);

                var createdLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = GetStyle("IxroliaListLesserText")
                };
                // Xamarin.Forms applies StringFormat to the converter's output, so a converted
                // value "X" is shown as "Created X". Visibility follows the dynamic resource key
                // and updates whenever that resource changes.
                createdLabel.SetBinding(Label.TextProperty, new Binding("CreatedDate", converter: GetConverter("DateTimeConverter"), stringFormat: "Created {0}"));
                createdLabel.SetDynamicResource(VisualElement.IsVisibleProperty, "DoShowWorkOrderCreatedDate");
                detailLayout.Children.Add(createdLabel);

                var scheduledLayout = new StackLayout
                {
                    Spacing = 0
                };
                // The whole scheduled group is hidden or shown by converting ScheduledStartDate,
                // independently of which of its two labels is visible.
                scheduledLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("ScheduledStartDate", converter: GetConverter("DateTimeToBooleanConverter")));

                var scheduledWithTimeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = GetStyle("IxroliaListLesserText")
                };
                // These two labels bind the same date and differ only in the converter parameter,
                // which is the object stored under the key "True". Which one appears is set by two
                // separate dynamic resource keys, so the keys must be kept complementary or both
                // or neither label will show.
                scheduledWithTimeLabel.SetBinding(Label.TextProperty, new Binding("ScheduledStartDate", converter: GetConverter("DateTimeConverter"), converterParameter: FindResource("True"), stringFormat: "Scheduled {0}"));
                scheduledWithTimeLabel.SetDynamicResource(VisualElement.IsVisibleProperty, "DoShowScheduledTime");
                scheduledLayout.Children.Add(scheduledWithTimeLabel);

                var scheduledDateLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = GetStyle("IxroliaListLesserText")
                };
                scheduledDateLabel.SetBinding(Label.TextProperty, new Binding("ScheduledStartDate", converter: GetConverter("DateTimeConverter"), stringFormat: "Scheduled {0}"));
                scheduledDateLabel.SetDynamicResource(VisualElement.IsVisibleProperty, "DoNotShowScheduledTime");
                scheduledLayout.Children.Add(scheduledDateLabel);

                detailLayout.Children.Add(scheduledLayout);

                var priorityLabel = new Label
                {
                    LineBreakMode = LineBreakMode.NoWrap,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = GetStyle("IxroliaListLesserText")
                };
                priorityLabel.SetBinding(Label.TextProperty, new Binding("PriorityDescription"));
                // Priority text and its visibility both come from PriorityDescription; visibility
                // goes through the converter found under the given key.
                priorityLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PriorityDescription", converter: GetConverter("StringToBooleanConverter")));
                detailLayout.Children.Add(priorityLabel);

                var streetLabel = new Label
                {
                    Style = GetStyle("IxroliaListLesserText")
                };
                streetLabel.SetBinding(Label.TextProperty, new Binding("AddressStreet"));
                streetLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressStreet", converter: GetConverter("StringToBooleanConverter")));
                detailLayout.Children.Add(streetLabel);

                // The top margin of -3 pulls the city, state and zip row up toward the street
                // line.
                var addressLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, -3, 0, 0)
                };

                var cityLabel = new Label
                {
                    Style = GetStyle("IxroliaListLesserText")
                };
                cityLabel.SetBinding(Label.TextProperty, new Binding("AddressCity"));
                cityLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressCity", converter: GetConverter("StringToBooleanConverter")));
                addressLayout.Children.Add(cityLabel);

                var commaLabel = new Label
                {
                    Text = ",",
                    Style = GetStyle("IxroliaListLesserText")
                };
                // The comma has no text binding; its visibility follows AddressCity, so it appears
                // exactly when the city label does.
                commaLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressCity", converter: GetConverter("StringToBooleanConverter")));
                addressLayout.Children.Add(commaLabel);

                var stateLabel = new Label
                {
                    Style = GetStyle("IxroliaListLesserText"),
                    Margin = new Thickness(6, 0, 0, 0)
                };
                stateLabel.SetBinding(Label.TextProperty, new Binding("AddressState"));
                stateLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressState", converter: GetConverter("StringToBooleanConverter")));
                addressLayout.Children.Add(stateLabel);

                var stateSpacerLabel = new Label
                {
                    Text = " ",
                    Style = GetStyle("IxroliaListLesserText")
                };
                // The spacer is gated on AddressState like the comma is on the city. With city C,
                // state S and zip Z all visible the row reads "C," then S (indented 6 by its
                // margin), a space, then Z.
                stateSpacerLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressState", converter: GetConverter("StringToBooleanConverter")));
                addressLayout.Children.Add(stateSpacerLabel);

                var zipLabel = new Label
                {
                    Style = GetStyle("IxroliaListLesserText")
                };
                zipLabel.SetBinding(Label.TextProperty, new Binding("AddressZip"));
                zipLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("AddressZip", converter: GetConverter("StringToBooleanConverter")));
                addressLayout.Children.Add(zipLabel);

                detailLayout.Children.Add(addressLayout);
                detailGrid.Children.Add(detailLayout);

                var iconLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // The icon stack sits in the narrow 0.2-star column beside the details.
                Grid.SetColumn(iconLayout, 1);
                Grid.SetRow(iconLayout, 0);

                var uploadImage = new Image
                {
                    Source = ImageSource.FromFile("ic_cloud_upload_indigo400_36dp.png"),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 30,
                    WidthRequest = 30
                };
                uploadImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("NeedsUpload"));
                iconLayout.Children.Add(uploadImage);

                // A CachedImage is used here rather than Image because its Transformations
                // collection lets the icon be tinted.
                var errorImage = new CachedImage
                {
                    Source = ImageSource.FromFile("ic_alert_grey600_24dp.png"),
                    HeightRequest = 30,
                    WidthRequest = 30,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center
                };
                errorImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasMobileAppErrorsIncludingChildren"));
                // HexColor is null when the "ErrorColorString" resource is missing or is not a
                // string, because of the as-cast.
                errorImage.Transformations.Add(new TintTransformation
                {
                    HexColor = FindResource("ErrorColorString") as string,
                    EnableSolidColor = true
                });
                iconLayout.Children.Add(errorImage);

                var emergencyImage = new Image
                {
                    Source = ImageSource.FromFile("Emergency_icon_20dp.png"),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 20,
                    WidthRequest = 20
                };
                // This icon is 20×20, smaller than the 30×30 upload and error icons, and is shown
                // while IsEmergency is true.
                emergencyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmergency"));
                iconLayout.Children.Add(emergencyImage);

                detailGrid.Children.Add(iconLayout);
                root.Children.Add(detailGrid);

                var pendingSection = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Two visibility gates stack here: this dynamic resource switches the whole
                // section, and the inner content also needs the item's NeedsUpload to be true, the
                // same flag that shows the upload icon.
                pendingSection.SetDynamicResource(VisualElement.IsVisibleProperty, "DoShowPendingActions");

                var pendingContent = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 3, 0, 0)
                };
                pendingContent.SetBinding(VisualElement.IsVisibleProperty, new Binding("NeedsUpload"));

                var pendingHeaderLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var pendingHeaderLabel = new Label
                {
                    Text = "Pending actions:",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = GetStyle("IxroliaSmallColumnHeaderText")
                };
                pendingHeaderLayout.Children.Add(pendingHeaderLabel);
                pendingContent.Children.Add(pendingHeaderLayout);

                var pendingDetailLayout = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0)
                };

                var pendingActivityLabel = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = GetStyle("IxroliaListLesserText")
                };
                // Lists the item's pending activity text, indented 10 under the fixed "Pending
                // actions:" header.
                pendingActivityLabel.SetBinding(Label.TextProperty, new Binding("FormattedPendingActivityIncludingChildren"));
                pendingDetailLayout.Children.Add(pendingActivityLabel);
                pendingContent.Children.Add(pendingDetailLayout);

                pendingSection.Children.Add(pendingContent);
                root.Children.Add(pendingSection);

                var searchMatchLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(0, 10, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 0
                };
                // The search-match block appears only for items whose IsLocalSearchMatch is true.
                searchMatchLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocalSearchMatch"));

                var searchMatchLabel = new Label();
                // FormattedText is bound directly, so the item supplies the already-styled spans.
                searchMatchLabel.SetBinding(Label.FormattedTextProperty, new Binding("PartialSearchMatchesFormattedString"));
                searchMatchLayout.Children.Add(searchMatchLabel);

                var showAllLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(0, -8, 0, 0),
                    Style = GetStyle("IxroliaTapAreaStackLayout")
                };
                // The "show all" link has its own flag, so it can be hidden while the match text
                // is still shown.
                showAllLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("DoShowSearchMatchesShowAllLink"));

                var showAllTap = new TapGestureRecognizer();
                // The command comes from the row item through the cell's BindingContext.
                showAllTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowSearchMatchesShowAllCommand"));
                // The explicit source makes the parameter DataCache.HomeViewModel itself (path
                // "."), not the row item.
                showAllTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: DataCache.HomeViewModel));
                showAllLayout.GestureRecognizers.Add(showAllTap);

                var showAllLabel = new Label
                {
                    Text = "SHOW ALL MATCHING FIELDS",
                    Margin = new Thickness(10, 5, 10, 5),
                    Style = GetStyle("IxroliaSmallNavigationLink")
                };
                showAllLayout.Children.Add(showAllLabel);

                searchMatchLayout.Children.Add(showAllLayout);
                root.Children.Add(searchMatchLayout);

                // A styled divider with an 8-unit top margin closes each row.
                var divider = new BoxView
                {
                    Style = GetStyle("IxroliaDividerBoxView"),
                    Margin = new Thickness(0, 8, 0, 0)
                };
                root.Children.Add(divider);

                cell.View = root;
                return cell;
            }

            /// <summary>
            /// Returns null if the key is not found or its value is not a Style; the control then
            /// gets no explicit style.
            /// </summary>
            private Style GetStyle(string key)
            {
                return FindResource(key) as Style;
            }

            /// <summary>
            /// Returns null if the key is not found or its value is not an IValueConverter.
            /// </summary>
            private IValueConverter GetConverter(string key)
            {
                return FindResource(key) as IValueConverter;
            }

            /// <summary>
            /// Search order: each parentValues entry in array order, then
            /// Application.Current.Resources. The first match wins, so an earlier entry shadows
            /// later ones and the application.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // A null entry or an object that is neither a ResourceDictionary nor a
                    // VisualElement matches neither test below and is skipped.
                    foreach (var parent in parentValues)
                    {
                        object value;
                        if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                            return value;
                        // A VisualElement entry is searched through its own Resources dictionary,
                        // when it has one.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }

                object applicationValue;
                // Used when parentValues is null or none of its entries holds the key.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out applicationValue))
                    return applicationValue;

                // The helpers turn this null into a null style or converter, and the tint colour
                // becomes null too.
                return null;
            }
        }
    }
}
