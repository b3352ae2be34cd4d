/*
 * An Image-derived floating action button. The bindable ImageResource property chooses its
 * picture, and it reports taps through the OnClicked event. OnClickedButton is the only code that
 * raises that event, so whatever detects the tap has to call it.
 */
using System;
using Xamarin.Forms;

namespace FieldSheet.CustomControls
{
    public class FloatingActionButton : Image
    {
        public enum FabSize
        {
            Normal,
            Mini
        }

        public enum ImageResourceEnum
        {
            Add,
            DrivingDirections,
            MapCrosshairsActive,
            MapCrosshairsInactive,
            MapLayers,
            Menu
        }

        // Bindable properties must be declared as public static readonly.
        public static readonly BindableProperty ImageResourceProperty = BindableProperty.Create(
           propertyName: "ImageResource", returnType: typeof(ImageResourceEnum),
           declaringType: typeof(FloatingActionButton),
           defaultValue: ImageResourceEnum.Add, defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Wraps ImageResourceProperty. Reading it before any value is set returns the registered
        /// default, Add, and a binding updates it one way, from the source to this control.
        /// </summary>
        public ImageResourceEnum ImageResource
        {
            set { SetValue(ImageResourceProperty, value); }
            get { return (ImageResourceEnum)GetValue(ImageResourceProperty); }
        }

        /// <summary>
        /// Registered with EventHandler as its value type, but the OnClicked event below keeps its
        /// handlers in the event's own backing field, not in this property.
        /// </summary>
        public static readonly BindableProperty OnClickedProperty = BindableProperty.Create(
           propertyName: "OnClicked", returnType: typeof(EventHandler),
           declaringType: typeof(FloatingActionButton),
           defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public event EventHandler OnClicked;

        /// <summary>
        /// Raises OnClicked with this control as sender and EventArgs.Empty. It does nothing when
        /// no handler is attached, and it is virtual so a subclass can change how a tap is
        /// reported.
        /// </summary>
        public virtual void OnClickedButton()
        {
            if (OnClicked != null)
            {
                // If we are creating this control using c#
                OnClicked(this, EventArgs.Empty);
            }
        } // public virtual void OnClickedButton()
    } // public class FloatingActionButton
} // namespace FieldSheet.CustomControls
