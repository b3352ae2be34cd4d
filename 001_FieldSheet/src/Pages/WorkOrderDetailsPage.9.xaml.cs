using EsriRuntime = Esri.ArcGISRuntime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Esri.ArcGISRuntime.Xamarin.Forms;
using Esri.ArcGISRuntime.UI;
using FFImageLoading.Forms;
using FieldSheet.CustomControls;
using System.Net.Http.Headers;
using System.Net.Http;

namespace FieldSheet.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkOrderDetailsPage : BasePage
    {
        /// <summary>
        /// Loads the page's XAML at runtime and binds each named element to its field. Each lookup
        /// string must match an x:Name in the page's XAML exactly, including case.
        /// </summary>
        private void __InitComponentRuntime ()
        {
            // This must run before any FindByName call. Until the XAML is loaded the page's name
            // scope holds no elements, so every lookup below would come back null.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::FieldSheet.Pages.WorkOrderDetailsPage));
            // If a name is missing from the XAML, FindByName gives null and the field stays null.
            // The failure then shows up later, as a NullReferenceException where the field is
            // first used.
            MapStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "MapStackLayout");
            MapAbsoluteLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.AbsoluteLayout> ((global::Xamarin.Forms.Element)this, "MapAbsoluteLayout");
            // This generic type argument must match the element type declared in the XAML. A
            // different type makes the cast inside FindByName throw InvalidCastException while the
            // page is being built.
            MapView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Esri.ArcGISRuntime.Xamarin.Forms.MapView> ((global::Xamarin.Forms.Element)this, "MapView");
            // The three map floating action buttons are custom controls. Their fields must keep
            // this exact type so that the cast succeeds.
            mapLayersFAB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FieldSheet.CustomControls.FloatingActionButton> ((global::Xamarin.Forms.Element)this, "mapLayersFAB");
            centerOnCurrentLocationFAB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FieldSheet.CustomControls.FloatingActionButton> ((global::Xamarin.Forms.Element)this, "centerOnCurrentLocationFAB");
            drivingDirectionsFAB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FieldSheet.CustomControls.FloatingActionButton> ((global::Xamarin.Forms.Element)this, "drivingDirectionsFAB");
            mapWorkOrderTextStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "mapWorkOrderTextStackLayout");
            TextStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "TextStackLayout");
            // The button and the picker below come from a separate custom-control assembly. Their
            // XAML namespace prefix has to resolve to that assembly, or LoadFromXaml fails before
            // these lookups run.
            editButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Ixrolia.Xamarin.CustomControls.CustomButton> ((global::Xamarin.Forms.Element)this, "editButton");
            tasksLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "tasksLabel");
            taskPicker = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Ixrolia.Xamarin.CustomControls.CustomPicker> ((global::Xamarin.Forms.Element)this, "taskPicker");
            detailsModeScrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView> ((global::Xamarin.Forms.Element)this, "detailsModeScrollView");
            SubjectOfServiceStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "SubjectOfServiceStackLayout");
            CollapsedAssetDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "CollapsedAssetDetailStackLayout");
            // The asset, custom data, account, service and completion sections each come as a
            // collapsed and expanded pair of layouts, plus a chevron image. Renaming one member of
            // a pair in the XAML without changing it here leaves only that half null.
            expandedAssetDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "expandedAssetDetailStackLayout");
            expandedAssetDetailUpChevronImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> ((global::Xamarin.Forms.Element)this, "expandedAssetDetailUpChevronImage");
            CollapsedCustomDataStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "CollapsedCustomDataStackLayout");
            expandedCustomDataStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "expandedCustomDataStackLayout");
            customDataStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "customDataStackLayout");
            UBReadMeterTabLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "UBReadMeterTabLabel");
            UBOtherMeterTabLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "UBOtherMeterTabLabel");
            // These indicator boxes pair with the two tab labels above. Keep each label and its
            // indicator named consistently, so that the fields bind to matching elements.
            UBReadMeterTabSelectedIndicatorBoxView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView> ((global::Xamarin.Forms.Element)this, "UBReadMeterTabSelectedIndicatorBoxView");
            UBOtherMeterTabSelectedIndicatorBoxView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.BoxView> ((global::Xamarin.Forms.Element)this, "UBOtherMeterTabSelectedIndicatorBoxView");
            CollapsedUBAccountDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "CollapsedUBAccountDetailStackLayout");
            ExpandedUBAccountDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "ExpandedUBAccountDetailStackLayout");
            expandedUBAccountDetailUpChevronImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> ((global::Xamarin.Forms.Element)this, "expandedUBAccountDetailUpChevronImage");
            CollapsedUBServiceDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "CollapsedUBServiceDetailStackLayout");
            ExpandedUBServiceDetailStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "ExpandedUBServiceDetailStackLayout");
            expandedUBServiceDetailUpChevronImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> ((global::Xamarin.Forms.Element)this, "expandedUBServiceDetailUpChevronImage");
            CollapsedUBCompletionInfoStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "CollapsedUBCompletionInfoStackLayout");
            ExpandedUBCompletionInfoStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "ExpandedUBCompletionInfoStackLayout");
            expandedUBCompletionInfoUpChevronImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image> ((global::Xamarin.Forms.Element)this, "expandedUBCompletionInfoUpChevronImage");
            photosModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "photosModeStackLayout");
            photosModeActivityIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator> ((global::Xamarin.Forms.Element)this, "photosModeActivityIndicator");
            photosGrid = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid> ((global::Xamarin.Forms.Element)this, "photosGrid");
            previewImagesScrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView> ((global::Xamarin.Forms.Element)this, "previewImagesScrollView");
            previewImagesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "previewImagesStackLayout");
            thumbnailImagesScrollView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ScrollView> ((global::Xamarin.Forms.Element)this, "thumbnailImagesScrollView");
            thumbnailImagesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "thumbnailImagesStackLayout");
            commentsModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "commentsModeStackLayout");
            // Each list tab has a "no rows" label and the layout or list it stands in for. Both
            // names must resolve, or toggling between the empty state and the list will hit a
            // null.
            commentsNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "commentsNoRowsLabel");
            commentsStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "commentsStackLayout");
            checklistModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "checklistModeStackLayout");
            checklistNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "checklistNoRowsLabel");
            // Checklists use two ListViews, one for checkbox items and one for radio-button items.
            // Both must exist in the XAML even when only one is shown.
            checklistListViewCheckboxes = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView> ((global::Xamarin.Forms.Element)this, "checklistListViewCheckboxes");
            checklistListViewRadioButtons = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView> ((global::Xamarin.Forms.Element)this, "checklistListViewRadioButtons");
            laborModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "laborModeStackLayout");
            laborEntriesNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "laborEntriesNoRowsLabel");
            laborEntriesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "laborEntriesStackLayout");
            equipmentModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "equipmentModeStackLayout");
            equipmentEntriesNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "equipmentEntriesNoRowsLabel");
            equipmentEntriesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "equipmentEntriesStackLayout");
            inventoryModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "inventoryModeStackLayout");
            inventoryEntriesNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "inventoryEntriesNoRowsLabel");
            inventoryEntriesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "inventoryEntriesStackLayout");
            suppliesModeStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "suppliesModeStackLayout");
            supplyEntriesNoRowsLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "supplyEntriesNoRowsLabel");
            supplyEntriesStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "supplyEntriesStackLayout");
            WorkOrderTabLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "WorkOrderTabLabel");
            fabWrapperStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "fabWrapperStackLayout");
            fab = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FieldSheet.CustomControls.FloatingActionButton> ((global::Xamarin.Forms.Element)this, "fab");
            AddItemStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "AddItemStackLayout");
            AddItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "AddItemLabel");
            detailsModeActivityIndicator = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ActivityIndicator> ((global::Xamarin.Forms.Element)this, "detailsModeActivityIndicator");
            // The overlay background and the dialog frame are looked up separately. Showing or
            // hiding the dialog touches both, so both names are required.
            LaunchFieldSurveyorAppDialogOverlayBackgroundContentView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView> ((global::Xamarin.Forms.Element)this, "LaunchFieldSurveyorAppDialogOverlayBackgroundContentView");
            promptToLaunchFieldSurveyorAppDialog = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame> ((global::Xamarin.Forms.Element)this, "promptToLaunchFieldSurveyorAppDialog");
            BottomSheetMenuOverlayBackgroundContentView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView> ((global::Xamarin.Forms.Element)this, "BottomSheetMenuOverlayBackgroundContentView");
            BottomSheetMenuContentView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView> ((global::Xamarin.Forms.Element)this, "BottomSheetMenuContentView");
            PhotosMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "PhotosMenuItemLabel");
            CommentsMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "CommentsMenuItemLabel");
            ChecklistsMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "ChecklistsMenuItemLabel");
            LaborMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "LaborMenuItemLabel");
            EquipmentMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "EquipmentMenuItemLabel");
            // The inventory menu item has its own layout field as well as its label. That lets the
            // whole row be reached separately from its text.
            inventoryMenuItemStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "inventoryMenuItemStackLayout");
            InventoryMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "InventoryMenuItemLabel");
            SuppliesMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "SuppliesMenuItemLabel");
            MapLayersMenuOverlayBackgroundContentView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView> ((global::Xamarin.Forms.Element)this, "MapLayersMenuOverlayBackgroundContentView");
            MapLayersMenuContentView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentView> ((global::Xamarin.Forms.Element)this, "MapLayersMenuContentView");
            // Each map layer menu item binds both its layout and its label, so either can be
            // reached from code. The street, satellite and terrain names must all be present in
            // the XAML.
            StreetMapLayerMenuItemStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "StreetMapLayerMenuItemStackLayout");
            StreetMapLayerMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "StreetMapLayerMenuItemLabel");
            SatelliteMapLayerMenuItemStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "SatelliteMapLayerMenuItemStackLayout");
            SatelliteMapLayerMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "SatelliteMapLayerMenuItemLabel");
            TerrainMapLayerMenuItemStackLayout = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "TerrainMapLayerMenuItemStackLayout");
            TerrainMapLayerMenuItemLabel = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "TerrainMapLayerMenuItemLabel");
        }
    }
}
