/*
 * A toolbar item that adds bindable Icon, IconColor and IsVisible properties, where Icon can hold
 * any object rather than only a FileImageSource. Each property change on an item broadcasts
 * UpdateToolbarItemsMessage through MessagingCenter, with the item as sender. While the static
 * suppression flag is set, sends are skipped and the pending flag records that one was missed, so
 * a caller can send once after lifting suppression.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace ELMEVEX.UI.XamForms.Controls.Menu
{
    public class IconToolbarItem : ToolbarItem
    {
        #region Statics

        /// <summary>
        /// These flags are static, so they suppress messages for every IconToolbarItem at once.
        /// </summary>
        public static bool SuppressUpdateToolbarItemsMessage = false;
        /// <summary>
        /// Set when a send was skipped under suppression and cleared by the next send that goes
        /// through.
        /// </summary>
        public static bool SuppressUpdateToolbarItemsMessagePending = false;

        public static BindableProperty IconProperty =
            BindableProperty.Create(nameof(Icon), typeof(object), typeof(IconToolbarItem), null, BindingMode.OneWay);

        public static BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Xamarin.Forms.Color), typeof(IconToolbarItem), Xamarin.Forms.Color.Default,
                BindingMode.OneWay);

        public static BindableProperty IsVisibleProperty =
            BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(IconToolbarItem), true, BindingMode.OneWay);

        #endregion
        #region Constants

        public const string UpdateToolbarItemsMessage = "IconToolbarItem.UpdateToolbarItems";

        #endregion
        #region Properties

        /// <summary>
        /// Get and set IconColor
        /// </summary>
        public Xamarin.Forms.Color IconColor
        {
            get => (Xamarin.Forms.Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }

        /// <summary>
        /// Get and set Icon
        /// </summary>
        public new object Icon
        {
            // The bindable value wins, and the base icon is the fallback, which holds a
            // FileImageSource set through this property.
            get => GetValue(IconProperty) ?? base.Icon;
            set
            {
                // A FileImageSource goes to the base icon, and IconProperty is cleared so the
                // getter falls through to it; any other value clears the base icon instead.
                if (value is FileImageSource)
                {
                    base.Icon = (FileImageSource) value;
                    SetValue(IconProperty, null);
                }
                else
                {
                    base.Icon = null;
                    SetValue(IconProperty, value);
                }
            }
        }

        #endregion
        #region Construction

        public IconToolbarItem()
        {
            // Any property change on the item, including inherited ones such as Text, triggers the
            // message.
            PropertyChanged += OnPropertyChanged;
        }

        #endregion
        #region Methods

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SendUpdateToolbarItemsMessage(sender);
        }

        /// <summary>
        /// Being public and static, this lets a caller send a pending update after clearing
        /// SuppressUpdateToolbarItemsMessage.
        /// </summary>
        public static void SendUpdateToolbarItemsMessage(object sender)
        {
            if (!SuppressUpdateToolbarItemsMessage)
            {
                MessagingCenter.Send(sender, UpdateToolbarItemsMessage);
                SuppressUpdateToolbarItemsMessagePending = false;
            }
            else
                SuppressUpdateToolbarItemsMessagePending = true;
        }

        #endregion
    }
}
