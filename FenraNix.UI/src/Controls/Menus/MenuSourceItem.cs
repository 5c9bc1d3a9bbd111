/*
 * Base of menu items holding their display state. Icon, Caption, Color, IsVisible and IsEnabled
 * raise PropertyChanged through Set when their value changes, while Order and Metadata change
 * without notice.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenraNix.UI.Controls.Menus
{
    /// <summary>
    /// An item of a menu source (a button or a group); platform menus show it and follow its changes (PropertyChanged).
    /// </summary>
    public abstract class MenuSourceItem : IMenuElement, INotifyPropertyChanged
    {
        private object _icon;
        private string _caption;
        private UIColor _color;
        /// <summary>
        /// New items start visible and enabled.
        /// </summary>
        private bool _isVisible = true;
        private bool _isEnabled = true;

        public event PropertyChangedEventHandler PropertyChanged;

        // Properties

        public object Icon { get => _icon; set => Set(ref _icon, value); }
        public string Caption { get => _caption; set => Set(ref _caption, value); }
        public UIColor Color { get => _color; set => Set(ref _color, value); }
        public bool IsVisible { get => _isVisible; set => Set(ref _isVisible, value); }
        public bool IsEnabled { get => _isEnabled; set => Set(ref _isEnabled, value); }
        public int Order { get; set; }
        /// <summary>
        /// Default metadata: not primary and in no subgroup.
        /// </summary>
        public MenuSourceItemMetadata Metadata { get; set; } = new MenuSourceItemMetadata(false, null);

        // Helpers

        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals compares values, so assigning an equal value raises nothing;
            // CallerMemberName supplies the property's name.
            if (Equals(field, value))
                return;

            field = value;
            OnPropertyChanged(propertyName);
        }
        /// <summary>
        /// Subclasses can override this to react to changes; an override that does not call the
        /// base stops the event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public override string ToString() => GetType().Name + ": " + Caption;
    }
}
