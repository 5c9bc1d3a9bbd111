/*
 * Wraps a multi-line EditorControl as a text-area editor. Value reads and writes Text,
 * MaximumLength maps to MaxLength, and read-only is the inverse of IsEnabled. Each TextChanged is
 * passed on as ValueChanged. Line-count limits are not applied here; height follows the text
 * through AutoSize.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
    {
    public class TextAreaEditControl : EditorControl, ITextAreaEditControl
        {
        #region Fields
        private readonly IControlLayout m_controlInfo;
        #endregion

        public TextAreaEditControl()
            {
            m_controlInfo = new XamFormsControlInfo(this);
            // The editor's height grows and shrinks as its text changes.
            AutoSize = EditorAutoSizeOption.TextChanges;
            TextChanged += TextEditControl_TextChanged;
            }

        public event EventHandler ValueChanged;

        #region ITextEditControl
        object IEditControl.Value
            {
            get { return Value; }
            // The cast lets null through, which clears Text; any non-string value throws.
            set { Value = (string)value; }
            }
        bool IControlWithReadOnly.ReadOnly
            {
            get { return !IsEnabled; }
            set { IsEnabled = !value; }
            }

        /// <summary>
        /// Line limits are not supported: both getters report 0 and both setters discard their
        /// value.
        /// </summary>
        int ITextAreaEditControl.MinimumHeightLines
            {
            get { return 0; }
            set { }
            }
        int ITextAreaEditControl.MaximumHeightLines
            {
            get { return 0; }
            set { }
            }

        public string Value
            {
            get { return Text; }
            set { Text = value; }
            }
        public int MaximumLength
            {
            get { return MaxLength; }
            set { MaxLength = value; }
            }

        public object Tag { get; set; }

        public IControlVisualController VisualController => m_controlInfo;

        public IControlLayout GetControlInfo()
            {
            return m_controlInfo;
            }
        #endregion

        private void TextEditControl_TextChanged(object sender, TextChangedEventArgs e)
            {
            // The TextChangedEventArgs are passed on unchanged, so handlers can cast them to read
            // the old and new text.
            ValueChanged?.Invoke(this, e);
            }
        }
    }
