/*
 * Shows menu items as a horizontal strip of icon buttons laid out right to left, with overflow
 * items gathered behind a single more button. RebuildMenu hands items to a ContextMenuController,
 * which calls back Refresh through RefreshAction. Refresh replaces all buttons only when the
 * controller's Refresh call, limited to MaximumItems, returns true; it then fills the strip from
 * TopItems and MoreItems.
 */
using System.Collections.Generic;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Controls.Layouts;
using FenraNix.UI.XamForms.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    using Thickness = Xamarin.Forms.Thickness;

    internal class ToolboxMenuControl : StackLayoutControl, IToolboxMenuControl, IControlWithContextMenu
    {
        private readonly ContextMenuController _synchManager;

        public IContextMenuController ContextMenuController => _synchManager;

        public UIColor DefaultButtonColor { get; set; }

        /// <summary>
        /// Limit passed to the controller on every refresh; 2 unless changed.
        /// </summary>
        public int MaximumItems { get; set; } = 2;

        public ToolboxMenuControl()
        {
            FlowDirection = FlowDirection.RightToLeft;
            Orientation = StackOrientation.Horizontal;
            Spacing = 16;
            Padding = new Thickness(16, 0, 0, 0);

            _synchManager = new ContextMenuController
            {
                RefreshAction = Refresh
            };
        }

        internal void RebuildMenu(IList<MenuSourceItem> items)
        {
            _synchManager.Recreate(items, -1);
        }
        internal void ClearBindings()
        {
            _synchManager.Clear();
        }

        private void Refresh()
        {
            if (!_synchManager.Refresh(MaximumItems, null, true, true, true))
                return;

            Children.Clear();

            // Buttons use DefaultButtonColor unless it is the default value, in which case they
            // use the primary text color.
            var foreground = DefaultButtonColor.IsDefault ? UIStyleManager.PrimaryTextColor : DefaultButtonColor;

            if(_synchManager.MoreItems.Count > 0)
            {
                var moreButton = new ImageButtonControl { ForceColor = foreground };
                // A foreground of luminosity 0.5 or less picks MoreIconBlack, a lighter one picks
                // MoreIcon; for example, 0.2 gives MoreIconBlack.
                var icon = XamFormsTypesConverter.ToColor(foreground).Luminosity <= 0.5 ? ContextMenuHelper.MoreIconBlack : ContextMenuHelper.MoreIcon;
                moreButton.Icon = icon;
                moreButton.RegisterShowContextMenu(_synchManager.MoreItems, null);

                Children.Add(moreButton);
            }

            // Children are added in reverse and flow right to left, so for TopItems A, B the
            // children are more, B, A, shown left to right as A, B, more.
            for(var i = _synchManager.TopItems.Count - 1; i >= 0; i--)
            {
                var item = _synchManager.TopItems[i];
                var button = new ImageButtonControl { ForceColor = foreground };
                _synchManager.SynchButton(item, button);
                Children.Add(button);
            }
        }
    }
}
