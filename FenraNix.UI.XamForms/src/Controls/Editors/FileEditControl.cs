/*
 * A button that edits a file value. Tapping it opens the platform file picker. If
 * MaximumFileLength is positive, a larger file is rejected. Otherwise the picked path is stored as
 * a UIFileSource. The button text follows the current value's file name. Any failure while picking
 * or checking is shown through UIManager rather than leaving the async handler.
 */
using System;
using System.IO;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Editors;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Editors
{
    public class FileEditControl : Button, IFileEditControl
    {
        private UIFileSource _value;

        public event EventHandler ValueChanged;

        public IControlVisualController VisualController { get; }
        public UIFileSource Value
        {
            get => _value;
            set
            {
                // Assigning the same instance does nothing, so ValueChanged fires only on a real
                // change.
                if (_value == value)
                    return;

                _value = value;
                // A null value shows the same placeholder text that the constructor sets.
                Text = value?.FileName ?? "...";
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        object IEditControl.Value
        {
            get => Value;
            set => Value = (UIFileSource)value;
        }
        public string Filter { get; set; }
        public int MaximumFileLength { get; set; }
        public bool ReadOnly
        {
            get => !IsEnabled;
            set => IsEnabled = !value;
        }

        public FileEditControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Text = "...";
            Clicked += FileEditControl_Clicked;
        }

        /// <summary>
        /// As an async void event handler it has no caller to hand errors back to, so every
        /// exception is caught and shown through UIManager.
        /// </summary>
        private async void FileEditControl_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Filter is passed only as the picker title. A cancelled pick returns null and
                // leaves Value unchanged.
                var result = await FilePicker.PickAsync(new PickOptions { PickerTitle = Filter });
                if (result == null)
                    return;

                // A limit of zero or below turns the size check off. For example, with a limit of
                // 1024 a 2000-byte file throws, the error is shown, and Value keeps its old file.
                if (MaximumFileLength > 0 && new FileInfo(result.FullPath).Length > MaximumFileLength)
                    throw new InvalidOperationException($"{result.FileName}: > {MaximumFileLength} B");

                Value = new UIFileSource(result.FullPath);
            }
            catch (Exception exception)
            {
                await UIManager.ShowExceptionAsync(this, exception);
            }
        }
    }
}
