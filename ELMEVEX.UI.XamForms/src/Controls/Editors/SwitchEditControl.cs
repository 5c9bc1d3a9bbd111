/*
 * Adapts a Xamarin.Forms Switch to the editor interface. The boolean Value maps onto IsToggled,
 * and read-only is the inverse of IsEnabled. Every Toggled event is raised again as ValueChanged
 * with empty arguments. Layout and visual queries go to one XamFormsControlInfo built in the
 * constructor.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
    {
    public class SwitchEditControl : Switch, ISwitchEditControl
        {
        #region Fields
        /// <summary>
        /// Identifies the <see cref="TextProperty"/> bindable property.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create
            (
            nameof(Text),
            typeof(string),
            typeof(SwitchEditControl)
            );

        /// <summary>
        /// Created once per control; VisualController and GetControlInfo both return this same
        /// instance.
        /// </summary>
        private readonly IControlLayout m_controlInfo; 
        #endregion

        public SwitchEditControl()
            {
            m_controlInfo = new XamFormsControlInfo(this);
            // Setting Value changes IsToggled, so programmatic changes raise ValueChanged as well
            // as user taps.
            Toggled += CheckEditControl_Toggled;
            }

        public event EventHandler ValueChanged;

        #region ISwitchEditControl
        object IEditControl.Value
            {
            get { return Value; }
            // The unboxing cast throws for null or for any value that is not a bool.
            set { Value = (bool)value; }
            }
        bool IControlWithReadOnly.ReadOnly
            {
            get { return !IsEnabled; }
            set { IsEnabled = !value; }
            }

        public bool Value
            {
            get { return IsToggled; }
            set { IsToggled = value; }
            }

        /// <summary>
        /// Stored in the bindable property only; nothing in this class displays it.
        /// </summary>
        public string Text
            {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
            }

        public object Tag { get; set; }

        public IControlVisualController VisualController => m_controlInfo;

        public IControlLayout GetControlInfo()
            {
            return m_controlInfo;
            }
        #endregion

        private void CheckEditControl_Toggled(object sender, ToggledEventArgs e)
            {
            ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
