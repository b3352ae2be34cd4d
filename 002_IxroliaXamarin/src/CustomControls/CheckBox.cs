/*
 * A two-state view. A tap gesture flips the bindable Value while the view is enabled. The
 * property's change callback turns each change into ValueChanged, so taps, code and bindings all
 * raise the event.
 */
using Xamarin.Forms;

namespace Ixrolia.Xamarin.CustomControls
{
    /// <summary>
    /// A check box: a tap toggles Value, and every change of Value raises ValueChanged.
    /// </summary>
    public class CheckBox : View
    {
        /// <summary>
        /// TwoWay is the default, so a binding writes tapped values back to its source without
        /// naming a mode.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    var checkBox = (CheckBox)bindable;
                    // Bindable properties skip equal values, so setting the same Value twice
                    // raises the event once.
                    checkBox.ValueChanged?.Invoke(checkBox, new ToggledEventArgs((bool)newValue));
                });

        public event System.EventHandler<ToggledEventArgs> ValueChanged;

        public CheckBox()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                // A disabled box ignores taps, but Value can still be set from code or a binding.
                if (IsEnabled)
                {
                    Value = !Value;
                }
            };
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public bool Value
        {
            get { return (bool)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
