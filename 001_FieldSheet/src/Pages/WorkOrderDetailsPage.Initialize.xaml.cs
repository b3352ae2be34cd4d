using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using FieldSheet.Models.WorkOrderDeep;
using FieldSheet.Services;
using FieldSheet.Utilities;
using FieldSheet.ViewModels;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;

namespace FieldSheet.Pages
{
    /// <summary>
    /// The page's core: the shared view model, the state the other parts keep, and the wiring of
    /// the task picker, the tabs, the checklist rows and the map toggle.
    /// </summary>
    public partial class WorkOrderDetailsPage : BasePage
    {
        private WorkOrderDetailsViewModel _model;
        private bool _disableNavigationControls;
        private int _previousTaskIndex = -1;
        private bool _isPreviewImageBeingTouched;
        private bool _isScrollingPreviewImages;
        /// <summary>
        /// How long the preview scroller waits after the last scroll before it snaps to an image.
        /// </summary>
        private TimeSpan _previewImagesSwipeWaitTime = TimeSpan.FromMilliseconds(300);
        private TaskCompletionSource<bool> _promptToLaunchFieldSurveyorAppTaskCompletionSource;
        private const double _bottomSheetMenuHeight = 350;
        private const double _mapLayersMenuHeight = 220;
        private BasemapType? _basemapType;
        private bool _isRecentering;
        private GraphicsOverlay _plottedWorkOrdersGraphicsOverlay;
        private CustomToolbarItem MapToggleToolbarItem;

        public WorkOrderDetailsPage(WorkOrder workOrder) : base(false, true)
        {
            InitializeComponent();
            _model = DataCache.WorkOrderDetailsViewModel;
            // The gallery's images and the map belong to the page that shows them: the shared view
            // model may still hold those of an earlier page on the same order.
            _model.Images = null;
            _model.Map = null;

            // Servers before 2019.1 only know done or not done; later ones keep a pass, fail or
            // N/A status and a comment per item.
            bool hasChecklistItemStatus = FieldSheetApp.FieldSheetSettings.GetSettingFloatValue(FieldSheetSettingsKeys.GALROTIA_MOBILE_VERSION_NUMBER_KEY) >= FieldSheetSettingsKeys.MIN_CHECKLIST_ITEMS_VERSION;
            checklistListViewCheckboxes.ItemTemplate = new DataTemplate(LoadDataTemplate);
            checklistListViewCheckboxes.IsVisible = !hasChecklistItemStatus;
            checklistListViewRadioButtons.ItemTemplate = CreateChecklistItemTemplate();
            checklistListViewRadioButtons.IsVisible = hasChecklistItemStatus;

            Content.BindingContext = _model;
            Initialize(workOrder);
        }

        /// <summary>
        /// Shows the work order: the view model takes it, the custom data form and the cards are
        /// rebuilt, and the photo metadata query starts so the photos tab has it when opened.
        /// </summary>
        private void Initialize(WorkOrder workOrder)
        {
            _model.WorkOrder = workOrder;

            if (CustomDataUtilities.CustomDataIsEnabled() && workOrder.Tasks.Count > 0)
            {
                CustomDataUtilities.PopulateCustomData(customDataStackLayout, workOrder, workOrder.ServicingDepartmentId, workOrder.Tasks[0].ActivityId,
                    _model, CustomDataFormFieldIsDirtyHandler, false);
            }

            PopulateComments();
            PopulateLaborEntries();
            PopulateEquipmentEntries();
            PopulateInventoryEntries();
            PopulateSupplyEntries();
            _previousTaskIndex = taskPicker.SelectedIndex;

            // Added before the metadata query tests the network: a change of network state sets
            // the toggle's icon.
            if (GeoLocateIsPossible)
            {
                AddMapToggleToolbarItem();
            }

            AttachmentsMetadataQuery();
        }

        /// <summary>
        /// The first appearance shows the details tab and the selected UB meter tab: the shared
        /// view model may still hold the tabs of an earlier visit, while the XAML starts on
        /// details.
        /// </summary>
        protected override void OnAppearing()
        {
            WriteDiagnosticMessage("OnAppearing(): enter");
            if (!HasOnAppearingRunAtLeastOnce)
            {
                DetailsModeActivated();
                if (_model.UBMeterSelectedTab == WorkOrderDetailsViewModel.UBMeterTabEnum.ReadMeter)
                {
                    UBReadMeterTabActivated();
                }
                else
                {
                    UBOtherMeterTabActivated();
                }
            }

            base.OnAppearing();
        }

        /// <summary>
        /// The work order can be shown on the map: it has stored coordinates or an address to
        /// geocode.
        /// </summary>
        private bool GeoLocateIsPossible
        {
            get
            {
                WorkOrder workOrder = _model.WorkOrder;
                bool hasCoordinates = workOrder.CoordinateWKID != -1 && workOrder.Latitude != Double.MinValue && workOrder.Latitude != 0
                    && workOrder.Longitude != Double.MinValue && workOrder.Longitude != 0;
                return hasCoordinates || workOrder.HasAddress;
            }
        }

        /// <summary>
        /// The panel a swiped card row reveals; the caller adds the tap that deletes the row's
        /// entry.
        /// </summary>
        private StackLayout CreateDeleteStackLayout()
        {
            StackLayout deleteStackLayout = new StackLayout
            {
                WidthRequest = 80,
                BackgroundColor = Color.FromHex("#D32F2F"),
                VerticalOptions = LayoutOptions.Fill
            };
            deleteStackLayout.Children.Add(new Image
            {
                Source = "ic_delete_white_24dp.png",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            return deleteStackLayout;
        }

        /// <summary>
        /// Rebuilds the checklist rows of the selected task (the list with the comments). The
        /// rows are bound, so the list is emptied and bound again.
        /// </summary>
        private void PopulateChecklist()
        {
            checklistListViewRadioButtons.ItemsSource = null;
            checklistListViewRadioButtons.SetBinding(ListView.ItemsSourceProperty, "SelectedTask.ChecklistItems");
        }

        public void CustomDataFormFieldIsDirtyHandler(object sender, EventArgs e)
        {
            // Determine if the form is dirty based on existence of any dirty control in the Custom Data form.
            CustomDataUtilities.DetermineIfCustomDataFormIsDirty(customDataStackLayout, _model, this);
        }

        private void WriteDiagnosticMessage(string message)
        {
            FieldSheetApp.WriteDiagnostic($"{nameof(WorkOrderDetailsPage)}: {message}");
        }
    }
}
