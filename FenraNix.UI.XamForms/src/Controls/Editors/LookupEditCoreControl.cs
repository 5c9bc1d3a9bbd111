/*
 * Turns the entry into the text box of a lookup editor. Each text change is forwarded as a plain
 * TextChanged event, and SearchRequested is raised when a search is asked for while the control is
 * enabled.
 */
using System;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class LookupEditCoreControl : EntryControl, ILookupEditCoreControl, IControl
    {
        private bool _isLoading;
        public event EventHandler TextChanged;
        public event EventHandler ClearRequested;
        public event EventHandler SearchRequested;

        string ILookupEditCoreControl.Text { get => Text; set => Text = value; }
        /// <summary>
        /// Read-only is the inverse of IsEnabled, so a read-only lookup also stops OnSearch from
        /// raising SearchRequested.
        /// </summary>
        public bool ReadOnly { get => !IsEnabled; set => IsEnabled = !value; }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                if (_isLoading != value)
                {
                    _isLoading = value;
                    // Only the switch to true writes the loading text, and setting false leaves
                    // Text as it is.
                    if (value)
                        Text = "Loading ...";
                }
            }
        }

        public LookupEditCoreControl()
        {
            if (XamFormsPlatform.Instance.Type == XamFormsPlatformType.Android)
                Focused += (s, e) => OnSearch();
        }

        protected override void OnTextChanged(string oldValue, string newValue)
        {
            base.OnTextChanged(oldValue, newValue);
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void OnSearch()
        {
            if (IsEnabled)
                SearchRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
