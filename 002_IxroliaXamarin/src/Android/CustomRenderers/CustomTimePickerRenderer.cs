/*
 * Shows the Android time field of a CustomTimePicker either as formatted text in the element's
 * text colour once a time is defined, or as its placeholder in the placeholder colour when it is
 * not. OnElementChanged applies this state when an element attaches, and OnElementPropertyChanged
 * reapplies it when Time, Format or IsTimeDefined change. SetEnabled swaps the bordered background
 * and opacity when IsEnabled or ShowBorder change. The dialog opens at the current clock time when
 * no time is defined; choosing a time sets the time, while Clear unsets IsTimeDefined and restores
 * the placeholder.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using Android.App;
using Ixrolia.Xamarin.CustomControls;
using System.ComponentModel;
using Android.Widget;
using System;
using Android.Text.Method;
using TimePicker = Xamarin.Forms.TimePicker;

[assembly: ExportRenderer(typeof(CustomTimePicker), typeof(Ixrolia.Xamarin.Android.CustomRenderers.CustomTimePickerRenderer))]

namespace Ixrolia.Xamarin.Android.CustomRenderers
{
    /// <summary>
    /// time picker renderer.
    /// </summary>
    public class CustomTimePickerRenderer : TimePickerRenderer
    { 
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomTimePickerRenderer"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        public CustomTimePickerRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// Does the initial element configuration.
        /// </summary>
        /// <param name="e">E.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);

            // SetEnabled runs only on first attachment, and it does nothing while Control is still
            // null.
            if (e.OldElement == null)
            {
                SetEnabled();
            }

            if (Control != null && e.NewElement != null)
            {
                // This cast throws if the element is not a CustomTimePicker; the assembly
                // attribute above registers this renderer for that type.
                CustomTimePicker customTimePicker = (CustomTimePicker)Element;

                if (customTimePicker.IsTimeDefined)
                {
                    Control.Text = customTimePicker.FormatControl();
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                }
                else
                {
                    Control.Text = customTimePicker.Placeholder;
                    Control.SetTextColor(customTimePicker.PlaceholderColor.ToAndroid());
                }

                // With no key listener, typing cannot change the text, so only the dialog and
                // property changes update it.
                Control.KeyListener = null;
                Control.Enabled = Element.IsEnabled;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // The cast runs before the property name is checked, so it happens on every property
            // change.
            CustomTimePicker customTimePicker = (CustomTimePicker)Element;

            if (e.PropertyName == VisualElement.IsEnabledProperty.PropertyName)
            {
                SetEnabled();
            }
            else if (e.PropertyName == CustomTimePicker.ShowBorderProperty.PropertyName)
            {
                // ShowBorder is read inside SetEnabled, so toggling it reapplies the current
                // enabled styling.
                SetEnabled();
            }
            else if (e.PropertyName == TimePicker.TimeProperty.PropertyName || e.PropertyName == TimePicker.FormatProperty.PropertyName || e.PropertyName == CustomTimePicker.IsTimeDefinedProperty.PropertyName)
            { 
                // This is the same text and colour choice as in OnElementChanged.
                if (customTimePicker.IsTimeDefined)
                {
                    Control.Text = customTimePicker.FormatControl();
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                }
                else
                {
                    Control.Text = customTimePicker.Placeholder;
                    Control.SetTextColor(customTimePicker.PlaceholderColor.ToAndroid());
                }
            }
        }

        /// <summary>
        /// Sets the enabled state of the picker.
        /// </summary>
        protected void SetEnabled()
        {
            if (Element != null && Control != null)
            {
                CustomTimePicker element = (Element as CustomTimePicker);

                // Without a border, alpha and background are left as they are, so a disabled
                // picker is not dimmed.
                if (!element.ShowBorder) return;

                TextView textView = Control;

                // An enabled picker gets full opacity and the border drawable; a disabled one gets
                // 0.5 alpha and the disabled drawable.
                if (Element.IsEnabled)
                {
                    textView.Alpha = 1f;
                    textView.SetBackgroundResource(Resource.Drawable.textviewborder);
                }
                else
                {
                    textView.Alpha = 0.5f;
                    textView.SetBackgroundResource(Resource.Drawable.textviewborder_disabled);
                }
            }
        }

        /// <summary>
        /// Creates TimePickerDialog and sets to default time if Time Picker is not null.
        /// All the logic should maintain when original picker pops up.
        /// Only change: setting to default time for when you reopen picker and don't change time.
        /// </summary>
        /// <returns>The time picker dialog.</returns>
        /// <param name="hours">Hours.</param>
        /// <param name="minutes">Minutes.</param>
        protected override TimePickerDialog CreateTimePickerDialog(int hours, int minutes)
        {
            CustomTimePicker customTimePicker = (CustomTimePicker)Element;

            // The hours and minutes passed in are used as they are when a time is already defined.
            int selectedHour = hours;
            int selectedMinute = minutes;

            // For example, if no time is defined and the clock reads 14:05, the dialog opens at
            // 14:05 instead of the element's stored Time.
            if (!customTimePicker.IsTimeDefined)
            {
                DateTime now = DateTime.Now;
                selectedHour = now.Hour;
                selectedMinute = now.Minute;
            }

            // The final false argument makes the dialog use a 12-hour clock.
            TimePickerDialog dialog = new TimePickerDialog(Context, (o, e) =>
                {
                    // Seconds are always 0; picking 9:30 PM gives HourOfDay 21, so Time becomes
                    // 21:30:00.
                    TimeSpan time = new TimeSpan(e.HourOfDay, e.Minute, 0);

                    customTimePicker.Time = time;
                    customTimePicker.IsTimeDefined = true;

                    // Setting the text here updates the field even if neither assignment above
                    // raised a property change.
                    Control.Text = customTimePicker.FormatControl();
                    Control.SetTextColor(Element.TextColor.ToAndroid());

                    ((IElementController)customTimePicker).SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
                    // Clearing Android focus, together with setting IsFocused to false on the
                    // element, keeps both sides' focus state in step.
                    Control.ClearFocus();
                }, selectedHour, selectedMinute, false);
			// The Clear button goes in the dialog's second button slot.
			dialog.SetButton2("Clear", (sender, e) =>
            {
                // Only the flag is reset; Time keeps its last value, and the next opening starts
                // at the current clock time.
                customTimePicker.IsTimeDefined = false;

				Control.Text = customTimePicker.Placeholder;
				Control.SetTextColor(customTimePicker.PlaceholderColor.ToAndroid());

				((IElementController)customTimePicker).SetValueFromRenderer(VisualElement.IsFocusedProperty, false);
				Control.ClearFocus();
			});
            return dialog;
        }
    }
}
