/*
 * Extends the single-line entry with a shared keyboard type, a per-platform font size and an
 * enter-key action that runs the section controller's OK action.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using FenraNix.UI.Runtime;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class EntryControl : Entry, IControl, IEditControlWithEnterBehavior, IControlWithSectionController
    {
        public IControlVisualController VisualController { get; }
        /// <summary>
        /// Hides the base Keyboard and converts between the shared UIKeyboard and the Xamarin.Forms
        /// keyboard on every get and set.
        /// </summary>
        public new UIKeyboard Keyboard
        {
            get => base.Keyboard.FromKeyboard();
            set => base.Keyboard = value.ToKeyboard();
        }
        public UIKeyboardEnterBehavior KeyboardEnterBehavior { get; set; }
        public ISectionController SectionController { get; set; }
        public object Tag { get; set; }

        public EntryControl()
        {
            VisualController = new XamFormsControlInfo(this);
            FontSize = XamFormsPlatform.Instance.Type == XamFormsPlatformType.Ios ? 16 : 14;
            Completed += EntryControl_Completed;
        }

        private void EntryControl_Completed(object sender, EventArgs e)
        {
            // With any other behavior, or with no SectionController assigned, the enter key does
            // nothing here.
            if (KeyboardEnterBehavior == UIKeyboardEnterBehavior.ExecuteOkAction)
                SectionController?.ExecuteOkAsync();
        }
    }
}
