/*
 * Renders the shared cross-platform floating action button on Android by inflating a layout,
 * taking its first child as the native design-library FAB, and forwarding element changes to it.
 * OnElementChanged builds the native view once and then applies the icon and click wiring.
 * OnElementPropertyChanged re-applies only the part whose bindable property changed. Both helpers
 * depend on the native control already existing, so they must run after SetNativeControl, and both
 * share the _androidFab reference captured there.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using FieldSheet.CustomControls;
using FieldSheet.Droid.CustomRenderers;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using FloatingActionButton = FieldSheet.CustomControls.FloatingActionButton;

[assembly: ExportRenderer(typeof(FloatingActionButton), typeof(FloatingActionButtonRenderer))]
namespace FieldSheet.Droid.CustomRenderers
{ 
    public class FloatingActionButtonRenderer : ViewRenderer<FloatingActionButton, Android.Widget.FrameLayout>
    {
        /// <summary>
        /// Native button found inside the inflated FrameLayout. It stays null until
        /// OnElementChanged has inflated the layout.
        /// </summary>
        private Android.Support.Design.Widget.FloatingActionButton _androidFab;

        public FloatingActionButtonRenderer()
        {
            // ViewGroups skip their own drawing by default. Turning that off lets the Invalidate
            // call after an icon change lead to a redraw.
            SetWillNotDraw(false);


        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only the icon and the click binding are mirrored to the native view; changes to any
            // other property go only to the base renderer.
            if(e.PropertyName == FloatingActionButton.ImageResourceProperty.PropertyName)
            {
                SetImageResource();
                Invalidate(); 
            }
            else if (e.PropertyName == FloatingActionButton.OnClickedProperty.PropertyName)
            {
                SetClicked();
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<FloatingActionButton> e)
        {
            base.OnElementChanged(e);

            // Control is null only on the first element attach. Later element swaps reuse the
            // inflated view and skip the icon and click setup here.
            if (Control == null)
            {
                var inflater = Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                // Make sure the renderered is using the same LayoutParameters as the FAB control.
                SetNativeControl(inflater.Inflate(Resource.Layout.FabLayout, this, false) as Android.Widget.FrameLayout);

                // The layout is expected to hold the native FAB as its first child. If the cast
                // fails, _androidFab is null and the later helpers would throw on it.
                _androidFab = (Control.GetChildAt(0) as Android.Support.Design.Widget.FloatingActionButton);

                SetImageResource();
                SetClicked();
            }
        }

        private void SetImageResource()
        {
            if (Element == null || Control == null)
            {
                return;
            }

            // The map-related cases also set background and icon tints, but Add, DrivingDirections
            // and Menu set only the drawable. An icon change after a map case therefore keeps the
            // earlier tints. Enum values without a case leave the button unchanged.
            switch(Element.ImageResource)
            {
                case FloatingActionButton.ImageResourceEnum.Add:
                    _androidFab.SetImageResource(Resource.Drawable.ic_add);
                    break;

                case FloatingActionButton.ImageResourceEnum.DrivingDirections:
                    _androidFab.SetImageResource(Resource.Drawable.ic_directions_run);
                    break;

                case FloatingActionButton.ImageResourceEnum.MapCrosshairsActive:
                    _androidFab.SetImageResource(Resource.Drawable.ic_gps_fixed);
                    _androidFab.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(255, 255, 255)); //white background
                    _androidFab.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(40, 53, 147)); //darkblue crosshairs
                    break;

                case FloatingActionButton.ImageResourceEnum.MapCrosshairsInactive:
                    _androidFab.SetImageResource(Resource.Drawable.ic_gps_fixed);
                    _androidFab.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(255, 255, 255)); //white background
                    _androidFab.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(140, 140, 140)); //grey crosshairs

                    break;

                case FloatingActionButton.ImageResourceEnum.MapLayers:
                    _androidFab.SetImageResource(Resource.Drawable.ic_layers);
                    _androidFab.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(255, 255, 255)); //white background
                    _androidFab.ImageTintList = Android.Content.Res.ColorStateList.ValueOf(new Android.Graphics.Color(140, 140, 140)); //grey layers
                    // Only the MapLayers case changes the button's Size property. No other case
                    // resets it.
                    _androidFab.Size = 1;
                    break;

                case FloatingActionButton.ImageResourceEnum.Menu:
                    _androidFab.SetImageResource(Resource.Drawable.ic_menu);
                    break;
            }
        }

        private void SetClicked()
        {
            if (Element == null || Control == null)
            {
                return;
            }

            // Removing the handler before adding it keeps exactly one subscription, however many
            // times this runs after OnClicked changes. One tap then calls OnClickedButton once.
            _androidFab.Click -= OnFabClicked;
            _androidFab.Click += OnFabClicked;
        }

        private void OnFabClicked(object sender, EventArgs el)
        {
            // Element is not null-checked here. The click is handed back to the shared control,
            // which decides what the tap does.
            Element.OnClickedButton();
        }
    }
}
