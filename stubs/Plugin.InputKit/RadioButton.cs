// Stand-in for InputKit's RadioButton, RadioButtonGroupView and GlobalSetting
// (Xamarin.Forms.InputKit, not served): the selection logic, without drawing the radio circle.
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.InputKit.Shared.Configuration;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Configuration
{
    /// <summary>
    /// Defaults shared by all controls of one kind.
    /// </summary>
    public class GlobalSetting
    {
        public double Size { get; set; }
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>
    /// A labelled radio button; tapping it (its tap gesture, or Tap) selects it within its group.
    /// </summary>
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false,
            propertyChanged: (bindable, oldValue, newValue) => ((RadioButton)bindable).OnIsCheckedChanged((bool)newValue));

        private readonly Label _label = new Label();

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(_label);
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (sender, e) => Tap();
            GestureRecognizers.Add(tapGestureRecognizer);
        }

        public static GlobalSetting GlobalSetting { get; } = new GlobalSetting { Size = 25 };

        public event EventHandler Clicked;

        public string Text
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        /// <summary>
        /// Colour of the radio circle.
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// What the group reports as its selected item while this button is checked.
        /// </summary>
        public object Value { get; set; }

        public ImageSource CheckedImage { get; set; }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        internal bool IsBeingTapped { get; private set; }

        /// <summary>
        /// A tap by the user: checks this button (a tap never unchecks it), so the group's
        /// SelectedIndex points at it, then raises Clicked. The group's SelectedItem follows after
        /// the Clicked handlers have run, if the button is still checked then.
        /// </summary>
        public void Tap()
        {
            IsBeingTapped = true;
            try
            {
                IsChecked = true;
                Clicked?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                IsBeingTapped = false;
            }
            if (IsChecked && Parent is RadioButtonGroupView group)
            {
                group.SelectedItem = Value;
            }
        }

        private void OnIsCheckedChanged(bool isChecked)
        {
            (Parent as RadioButtonGroupView)?.OnButtonCheckedChanged(this, isChecked);
        }
    }

    /// <summary>
    /// Lays out radio buttons and keeps one of them at most checked.
    /// </summary>
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((RadioButtonGroupView)bindable).OnSelectedItemChanged(newValue));

        private bool _isUpdating;

        /// <summary>
        /// The checked button's Value; setting it checks the button with that Value (none if no
        /// button has it).
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Position of the checked button among the group's radio buttons; -1 when none is checked.
        /// </summary>
        public int SelectedIndex { get; private set; } = -1;

        private List<RadioButton> Buttons => Children.OfType<RadioButton>().ToList();

        internal void OnButtonCheckedChanged(RadioButton button, bool isChecked)
        {
            if (_isUpdating)
            {
                return;
            }
            _isUpdating = true;
            try
            {
                List<RadioButton> buttons = Buttons;
                if (isChecked)
                {
                    foreach (RadioButton other in buttons.Where(b => b != button))
                    {
                        other.IsChecked = false;
                    }
                    SelectedIndex = buttons.IndexOf(button);
                    if (!button.IsBeingTapped)
                    {
                        SelectedItem = button.Value;
                    }
                }
                else if (SelectedIndex == buttons.IndexOf(button))
                {
                    SelectedIndex = -1;
                    SelectedItem = null;
                }
            }
            finally
            {
                _isUpdating = false;
            }
        }

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton button && SelectedItem != null && Equals(button.Value, SelectedItem))
            {
                OnSelectedItemChanged(SelectedItem);
            }
        }

        private void OnSelectedItemChanged(object selectedItem)
        {
            if (_isUpdating)
            {
                return;
            }
            _isUpdating = true;
            try
            {
                List<RadioButton> buttons = Buttons;
                SelectedIndex = selectedItem == null ? -1 : buttons.FindIndex(b => Equals(b.Value, selectedItem));
                for (int i = 0; i < buttons.Count; i++)
                {
                    buttons[i].IsChecked = i == SelectedIndex;
                }
            }
            finally
            {
                _isUpdating = false;
            }
        }
    }
}
