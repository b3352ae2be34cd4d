/*
 * Lets the user find an equipment asset by text and apply it to the form. Typing in the search bar
 * or pressing its search button runs ExecuteEquipmentSearch, which fills the results list or shows
 * a no-rows label, and on failure offers a retry. Picking a row puts a summary of that asset at
 * the top of the search area and presets the department, asset class and rate pickers from it. It
 * also stores the pick on MyApp.EquipmentPickingResult. Focusing the search bar again removes that
 * summary and hides the results pane.
 */
using FieldSheet.Droid;

using System;
using System.Linq;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

using FieldSheet.CustomControls;
using Ixrolia.Xamarin.CustomControls;
using PCLCrypto;
using Xamarin.Essentials;
using Plugin.InputKit.Shared.Controls;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEquipmentPage : BasePage
    {
        public AddEquipmentPage()
        {
            InitializeComponent();

            equipmentAssetsSearchResultsListView.ListView.ItemTemplate = CreateEquipmentAssetTemplate();

            equipmentAssetsSearchBar.Focused += equipmentAssetsSearchBar_Focused;
            // The text is reset before TextChanged is subscribed, so this assignment does not
            // start a search.
            equipmentAssetsSearchBar.Text = "";
            equipmentAssetsSearchBar.TextChanged += equipmentAssetsSearchBar_TextChanged;
            equipmentAssetsSearchBar.SearchButtonPressed += equipmentAssetsSearchBar_SearchButtonPressed;

            equipmentAssetsSearchResultsListView.ItemSelected += equipmentAssetsSearchResultsListView_ItemSelected;

           

            // The comment length limit depends on the platform: 2000 characters on iOS and 8000
            // everywhere else.
            if (Device.RuntimePlatform == Device.iOS)
            {
                CommentEditorLengthValidator.MaximumLength = 2000;
            }
            else
            {
                CommentEditorLengthValidator.MaximumLength = 8000;
            }

            // The validator counts the current length of the comment text, and a null Text counts
            // as 0.
            CommentEditorLengthValidator.CountModifier = () =>
            {
                return CommentEditor.Text == null ? 0 : CommentEditor.Text.Length;
            };

            // This branch only runs on Android. A "VoiceInput_Start" message from MainActivity
            // replaces the whole comment text with MyApp.InternalTestVoice instead of appending to
            // it.
            if (Device.RuntimePlatform == Device.Android)
            {
                // don't bother with del since page has same lifetime as app
                MessagingCenter.Subscribe<FieldSheet.Droid.MainActivity>(this, "VoiceInput_Start", (sender) =>
                {
                    CommentEditor.Text = MyApp.InternalTestVoice;
                });
            }
        }

        /// <summary>
        /// Each cell shows EquipmentCode on the first line in the lesser style, with Description
        /// indented 20 units below it. The bindings use property names, so a result item without
        /// these properties shows empty labels.
        /// </summary>
        private DataTemplate CreateEquipmentAssetTemplate()
        {
            return new DataTemplate(() =>
            {
                Xamarin.Forms.Label equipmentCodeLabel = new Xamarin.Forms.Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Style = (Style)Application.Current.Resources["IxroliaListLesserText"]
                };
                equipmentCodeLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "EquipmentCode");

                Xamarin.Forms.Label descriptionLabel = new Xamarin.Forms.Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    Style = (Style)Application.Current.Resources["IxroliaListText"]
                };
                descriptionLabel.SetBinding(Xamarin.Forms.Label.TextProperty, "Description");

                return new ViewCell
                {
                    View = new Xamarin.Forms.StackLayout
                    {
                        Spacing = 0,
                        Children =
                        {
                            equipmentCodeLabel,
                            new Xamarin.Forms.StackLayout
                            {
                                Margin = new Thickness(20, 0, 0, 0),
                                Children = { descriptionLabel }
                            }
                        }
                    }
                };
            });
        }

        /// <summary>
        /// The returned task is not awaited here, and any exception from the search is handled by
        /// the catch inside ExecuteEquipmentSearch.
        /// </summary>
        private void equipmentAssetsSearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            ExecuteEquipmentSearch();
        }

        /// <summary>
        /// First clears any earlier error state, then searches on the trimmed text. The second
        /// lambda receives the search result and decides whether the list or the no-rows label is
        /// shown.
        /// </summary>
        private async System.Threading.Tasks.Task ExecuteEquipmentSearch()
        {
            equipmentAssetsSearchResultsListView.ClearLoadingError();
            try
            {
                await MyApp.PerformWithAbortCheck(async () =>
                {
                // Trimming means that "  AB12 " is searched as "AB12".
                return await EquipmentAssetsSearchResult.CreateEquipmentAssetsSearchResultsTask(equipmentAssetsSearchBar.Text.Trim());
                }, (searchResult) =>
                {
                    equipmentAssetsSearchResultsListView.ResultsPaneCanShow.On();
                    // A non-null NoRows shows the no-rows label and leaves the list and its old
                    // ItemsSource hidden; a null value shows WorkOrders in the list.
                    if (searchResult.NoRows != null)
                    {
                        equipmentAssetsSearchResultsListView.ListView.IsVisible = false;
                        equipmentAssetsSearchResultsNoRowsLabel.IsVisible = true;
                    }
                    else
                    {
                        equipmentAssetsSearchResultsNoRowsLabel.IsVisible = false;
                        equipmentAssetsSearchResultsListView.ListView.IsVisible = true;
                        equipmentAssetsSearchResultsListView.ListView.ItemsSource = searchResult.WorkOrders;
                    }
                }  );
            }
            catch (Exception ex)
            {
                // The retry action runs this same search again. Because of the as cast, the
                // exception arrives as null when it is not a WorkOrderListServiceException.
                equipmentAssetsSearchResultsListView.DisplayServerInaccessible(() => ExecuteEquipmentSearch(), (ex as WorkOrderListServiceException));
                equipmentAssetsSearchResultsListView.ResultsPaneCanShow.Off();
            }
            finally
            {
                // This runs after success and after failure, so the keyboard is hidden on every
                // path.
                equipmentAssetsSearchBar.HideSoftwareKeyboard();
            }
        }
        /// <summary>
        /// Removes every child of the search stack layout except the last one. This takes away the
        /// summary that item selection inserts at index 0. For example, with a summary and the
        /// search contents there are 2 children, so the loop removes index 0 once.
        /// </summary>
        private void equipmentAssetsSearchBar_Focused(object sender, EventArgs e)
        {
            while (equipmentAssetsSearchStackLayout.Children.Count() > 1)
            {
                equipmentAssetsSearchStackLayout.Children.RemoveAt(0);
            }
            equipmentAssetsSearchResultsListView.ResultsPaneCanShow.Off();
        }

        private async void equipmentAssetsSearchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (equipmentAssetsSearchBar.IsFocused == false) { return; } // This TextChanged can fire very late...
            // Empty text hides the results pane without searching, and unchanged text is skipped.
            // Every other change runs a full search, so typing "abc" one key at a time runs three
            // searches.
            if (e.NewTextValue.Length == 0)
            {
                equipmentAssetsSearchResultsListView.ResultsPaneCanShow.Off();
                return;
            }
            else if (e.NewTextValue == e.OldTextValue) { return; }

            await ExecuteEquipmentSearch();
        }

        /// <summary>
        /// Selects the first item that starts with itemText. If no item matches, SelectedIndex
        /// keeps its old value. For example, with items "EA - Each" and "HR - Hours", the text "HR"
        /// selects index 1. An empty itemText matches the first item, because StartsWith("") is
        /// true.
        /// </summary>
        private void SetPicker(CustomPicker picker, string itemText)
        {
            for (int i = 0; i < picker.Items.Count(); ++i)
            {
                if (picker.Items[i].StartsWith(itemText))
                {
                    picker.SelectedIndex = i;
                    break;
                }
            }
        }

        private void equipmentAssetsSearchResultsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem in the finally block raises ItemSelected again with null,
                // and this check ends that second pass.
                if (e.SelectedItem == null) { return; }

                FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset equipmentInfo = e.SelectedItem as FieldSheet.Droid.GalrotiaMobileWorkOrderService.EquipmentAsset;

                // This is the same removal as on focus, so at most one summary header is present
                // at a time.
                while (equipmentAssetsSearchStackLayout.Children.Count() > 1)
                {
                    equipmentAssetsSearchStackLayout.Children.RemoveAt(0);
                }

                Xamarin.Forms.StackLayout sl = new Xamarin.Forms.StackLayout
                {
                    Padding = 20,
                    Spacing = 0,
                    Style = (Style)Application.Current.Resources["IxroliaListLightForeground"],
                    Children = {
                    new Xamarin.Forms.Label { Text = "Equipment Previously Selected", Style = (Style)Application.Current.Resources["IxroliaListLesserText"] },
                    new Xamarin.Forms.Label { Text = equipmentInfo.EquipmentCode, Style = (Style)Application.Current.Resources["IxroliaListText"]},
                    new Xamarin.Forms.Label { Text = equipmentInfo.Description, Style = (Style)Application.Current.Resources["IxroliaListText"]},
                }
                };
                // Inserting the summary at index 0 places it above the search contents, where the
                // next focus or selection will find it and remove it.
                equipmentAssetsSearchStackLayout.Children.Insert(0, sl);
                equipmentAssetsSearchResultsListView.ResultsPaneCanShow.Off();
                equipmentAssetsSearchBar.UnfocusEntry();


                // The department and asset class pickers are matched by prefix, the same way
                // SetPicker does for the rate picker. A picker keeps its earlier selection when
                // nothing matches.
                for (int i = 0; i < departmentPicker.Items.Count(); ++i)
                {
                    if (departmentPicker.Items[i].StartsWith(equipmentInfo.Department))
                    {
                        departmentPicker.SelectedIndex = i;
                        break;
                    }
                }
                    
                for (int i = 0; i < assetClassPicker.Items.Count(); ++i)
                {
                    if (assetClassPicker.Items[i].StartsWith(equipmentInfo.AssetClass))
                    {
                        assetClassPicker.SelectedIndex = i;
                        break;
                    }
                }

                SetPicker(ratePicker, equipmentInfo.MeterUnits);

                // Replaces any earlier pick with the chosen code and its trimmed description.
                MyApp.EquipmentPickingResult = new WorkOrder.EquipmentPickingResultClass()
                {
                    EquipmentCode = equipmentInfo.EquipmentCode,
                    Description = equipmentInfo.Description.Trim(),
                };
            }
            finally
            {
                ((ListView)sender).SelectedItem = null;
                // Clearing the selection lets the same row be chosen again, because ListView
                // raises ItemSelected only when the selection changes. This step and
                // DidPresentItem run even after an early return or an exception.
                equipmentAssetsSearchResultsListView.DidPresentItem();
            }
        }
    }
}
