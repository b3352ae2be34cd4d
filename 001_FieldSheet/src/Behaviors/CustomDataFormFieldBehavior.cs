using System;
using System.ComponentModel;
using Ixrolia.Xamarin.CustomControls;
using Xamarin.Forms;

namespace FieldSheet.Behaviors
{
    /// <summary>
    /// Sits first in the Behaviors of a custom-data input (entry, picker, date picker or time
    /// picker) and tracks whether its value differs from OriginalValue. The custom field it
    /// edits is kept in CustomField for the form helpers.
    /// </summary>
    public class CustomDataFormFieldBehavior : Behavior<View>
    {
        private View _view;
        private bool _isDirty;

        /// <summary>
        /// The WorkOrderCustomFieldBase this input edits.
        /// </summary>
        public object CustomField { get; set; }

        /// <summary>
        /// The value the input started with: the entry's text (string), the picker's selected
        /// index (int), the date picker's date (DateTime), or the time picker's time (TimeSpan,
        /// TimeSpan.MinValue while no time is defined).
        /// </summary>
        public object OriginalValue { get; set; }

        public bool IsDirty
        {
            get => _isDirty;
            private set
            {
                if (_isDirty == value)
                {
                    return;
                }
                _isDirty = value;
                IsDirtyChangedEventHandler?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised only when IsDirty flips.
        /// </summary>
        public event IsDirtyChangedEventHandler IsDirtyChangedEventHandler;

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            bindable.PropertyChanged += View_PropertyChanged;
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.PropertyChanged -= View_PropertyChanged;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Entry.Text):
                case nameof(Picker.SelectedIndex):
                case nameof(DatePicker.Date):
                case nameof(TimePicker.Time):
                case nameof(CustomTimePicker.IsTimeDefined):
                    IsDirty = !Equals(Normalize(CurrentValue()), Normalize(OriginalValue));
                    break;
            }
        }

        private object CurrentValue()
        {
            switch (_view)
            {
                case Entry entry:
                    return entry.Text;
                case Picker picker:
                    return picker.SelectedIndex;
                case DatePicker datePicker:
                    return datePicker.Date;
                case CustomTimePicker customTimePicker:
                    return customTimePicker.IsTimeDefined ? customTimePicker.Time : TimeSpan.MinValue;
                case TimePicker timePicker:
                    return timePicker.Time;
                default:
                    return null;
            }
        }

        /// <summary>
        /// An empty entry counts the same whether its text is null or "".
        /// </summary>
        private static object Normalize(object value)
        {
            return value is string text && text.Length == 0 ? null : value;
        }
    }
}
