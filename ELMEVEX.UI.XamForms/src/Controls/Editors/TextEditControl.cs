/*
 * Exposes a single-line EntryControl as a text editor. Value, MaximumLength and password mode
 * forward to the Entry's Text, MaxLength and IsPassword. Alignment is converted between
 * UIAlignment and HorizontalTextAlignment, and every TextChanged is raised again as ValueChanged.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Editors
    {
    public class TextEditControl : EntryControl, ITextEditControl
        {
        /// <summary>
        /// Hides the base ValueProperty with Entry.TextProperty, so a binding on ValueProperty
        /// targets the same storage that Value reads and writes.
        /// </summary>
        public static readonly new BindableProperty ValueProperty = Entry.TextProperty;

        public TextEditControl()
            {
            TextChanged += TextEditControl_TextChanged;
            }

        public event EventHandler ValueChanged;

        #region ITextEditControl
        object IEditControl.Value
            {
            get => Value;
            // The cast lets null through; a non-string value throws.
            set => Value = (string)value;
            }
        bool IControlWithReadOnly.ReadOnly
            {
            get => !IsEnabled;
            set => IsEnabled = !value;
            }

        public new string Value
            {
            get => Text;
            set => Text = value;
            }
        public int MaximumLength
            {
            get => MaxLength;
            set => MaxLength = value;
            }

        public UIAlignment Alignment
            {
            // Both directions go through XamFormsTypesConverter, so Alignment reads back whatever
            // the converter maps the current text alignment to.
            get => XamFormsTypesConverter.FromTextAlignment(HorizontalTextAlignment);
            set => HorizontalTextAlignment = XamFormsTypesConverter.ToTextAlignment(value);
            }

        bool ITextEditControl.IsPassword
            {
            get => base.IsPassword;
            set => base.IsPassword = value;
            }
        #endregion

        private void TextEditControl_TextChanged(object sender, TextChangedEventArgs e)
            {
            // The TextChangedEventArgs are passed on, so handlers can read the old and new text.
            ValueChanged?.Invoke(this, e);
            }
        }
    }
