using System;
using System.Threading.Tasks;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// A menu button; the view binds it to a command (Click executes the command).
    /// </summary>
    public class MenuSourceButton : MenuSourceItem, IButton
    {
        private bool _supportChecked;
        private bool _checked;

        public event EventHandler Click;

        // Properties

        public string Shortcut { get; set; }
        public bool SupportChecked { get => _supportChecked; set => Set(ref _supportChecked, value); }
        public bool Checked { get => _checked; set => Set(ref _checked, value); }

        /// <summary>
        /// A command whose result is a menu: the platform may ask it for the items and execute the chosen one.
        /// </summary>
        public IUICommand DynamicMenuCommand { get; set; }
        public Func<object, Task> DynamicMenuExecutor { get; set; }

        // Methods

        /// <summary>
        /// Clicks the button; caller is the platform control that was clicked (null: none).
        /// </summary>
        public void OnClick(object caller)
        {
            Click?.Invoke(this, new MenuSourceButtonClickEventArgs(caller));
        }
    }
}
