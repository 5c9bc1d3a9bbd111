/*
 * A Xamarin.Forms view that holds a nullable boolean check state in bindable properties, so it can
 * take part in two-way bindings, and adapts that state to the editor interfaces. Writes through
 * the typed Value, through Checked or through the interface's object Value all land in
 * ValueProperty, and its change callback raises ValueChanged. ReadOnly maps onto the inverse of
 * IsEnabled.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
{
    public class CheckEditControl : Xamarin.Forms.View, ICheckEditControl
    {
        private readonly IControlLayout m_controlInfo;

        public event EventHandler ValueChanged;

        object IEditControl.Value
        {
            get { return Value; }
            // A boxed bool or null is accepted; any other type makes the cast throw
            // InvalidCastException.
            set { Value = (bool?)value; }
        }
        bool IControlWithReadOnly.ReadOnly { get { return !this.IsEnabled; } set { this.IsEnabled = !value; } }

        public bool? Value
        {
            get { return (bool?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Collapses the three states: a null Value reads as false, and an assignment always stores
        /// true or false, never null.
        /// </summary>
        public bool Checked
        {
            get { return Value == true; }
            set
            {
                Value = value;
            }
        }
        /// <summary>
        /// Defaults to true through ThreeStateProperty.
        /// </summary>
        public bool ThreeState
        {
            get { return (bool)GetValue(ThreeStateProperty); }
            set { SetValue(ThreeStateProperty, value); }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public object Tag { get; set; }

        public CheckEditControl()
        {
            m_controlInfo = new XamFormsControlInfo(this);
        }

        public IControlVisualController VisualController => m_controlInfo;

        public IControlLayout GetControlInfo()
        {
            return m_controlInfo;
        }
        /// <summary>
        /// Runs once ValueProperty holds the new value, so ValueChanged handlers read the updated
        /// Value; the sender is the control itself.
        /// </summary>
        private static void OnValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            CheckEditControl control = (CheckEditControl)bindable;
            control.ValueChanged?.Invoke(bindable, EventArgs.Empty);
        }
        private static void OnThreeStatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
        }
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckEditControl), default(string),
                propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        /// <summary>
        /// Defaults to null, so a new control starts with no value and Checked reads false.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(bool?), typeof(CheckEditControl), default(bool?),
                propertyChanged: OnValuePropertyChanged, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty ThreeStateProperty =
            BindableProperty.Create(nameof(ThreeState), typeof(bool), typeof(CheckEditControl), true,
                propertyChanged: OnThreeStatePropertyChanged, defaultBindingMode: BindingMode.TwoWay);
    }
}
