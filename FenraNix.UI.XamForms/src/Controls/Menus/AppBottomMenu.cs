/*
 * Lays out a bottom navigation bar on a RelativeLayout. Rebuild counts the leading primary items
 * and hands the combined item list to a MenuSourceSynchManager, which calls Refresh back through
 * RefreshAction. Refresh clears all children and draws a colored frame. It places up to one
 * primary item as a round floating button centered above the frame, spreads the remaining top
 * items as small image buttons, and adds a "more" button that opens a context menu when overflow
 * items exist. The static sizes are public, and the popup menu screen reads MenuHeight for its
 * bottom padding.
 */
using System.Collections.Generic;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Menus;
using FenraNix.UI.Styles;
using FenraNix.UI.XamForms.Controls.Common;
using FenraNix.UI.XamForms.Utils;
using FenraNix.Utils;
using Xamarin.Forms;

namespace FenraNix.UI.XamForms.Controls.Menus
{
    using Thickness = Xamarin.Forms.Thickness;

    public class AppBottomMenu : RelativeLayout
    {
        /// <summary>
        /// Total bar height, including the band above the frame where the floating button sticks
        /// out.
        /// </summary>
        public static int MenuHeight { get; set; } = 84;
        /// <summary>
        /// Distance from the layout top to the frame top; floating buttons are placed at 0 and -10,
        /// so they rise above the frame.
        /// </summary>
        public static int MenuFrameOffset { get; set; } = 28;
        /// <summary>
        /// Subtracted from the right buttons' vertical position, raising them by that amount.
        /// </summary>
        public static int MenuMarginBottom { get; set; }

        private const int ButtonSize = 52;
        private const int MenuMargin = 5;
        /// <summary>
        /// Holds the item state; its RefreshAction points at Refresh, so layout runs when the
        /// manager calls it.
        /// </summary>
        private readonly MenuSourceSynchManager _synchManager;
        /// <summary>
        /// Number of leading primary items, capped at 1 by Rebuild.
        /// </summary>
        private int _primaryItemsCount;

        public AppBottomMenu()
        {
            // Starts collapsed; Refresh sets MenuHeight once there are items to show.
            HeightRequest = 0;

            _synchManager = new MenuSourceSynchManager()
            {
                RefreshAction = Refresh
            };
        }

        public void Rebuild(IList<MenuSourceItem> navigationItems, IList<MenuSourceItem> moreItems)
        {
            var allItems = navigationItems.Combine(moreItems);

            // Counting stops at the first non-primary item, so only a run at the start counts;
            // e.g. primary, primary, normal gives 2 before the cap below.
            _primaryItemsCount = 0;
            if (navigationItems != null)
            {
                foreach (var item in navigationItems)
                {
                    if (item.Metadata.IsPrimary)
                        _primaryItemsCount++;
                    else break;
                }
            }

            // Caps the count at one, so at most one floating button is drawn.
            _primaryItemsCount = System.Math.Min(1, _primaryItemsCount);

            _synchManager.Recreate(allItems, -1);
        }

        public void ClearBindings()
        {
            _synchManager.Clear();
        }

        private void Refresh()
        {
            var width = XamFormsPlatform.Instance.ScreenWidth;
            // Integer count of 52-unit slots in the width minus both margins; e.g. width 400 gives
            // 390 / 52 = 7.
            var maxButtons = (int)GetAvailableSize(width) / ButtonSize;
            // With a primary item the right side is held to three buttons; without one, every slot
            // may be used.
            var maxRightButtons = _primaryItemsCount == 0
                ? maxButtons
                : 3;

            // When the manager reports false, the current children are left as they are.
            if (!_synchManager.Refresh(_primaryItemsCount + maxRightButtons, null, true, true, true))
                return;

            Children.Clear();

            // With nothing to show, the bar collapses to zero height and keeps no children.
            if (_synchManager.TopItems.Count == 0 && _synchManager.MoreItems.Count == 0)
            {
                HeightRequest = 0;
                return;
            }

            HeightRequest = MenuHeight;
            CreateFrame();

            var leftCount = System.Math.Min(_primaryItemsCount, _synchManager.TopItems.Count);
            var needMoreButton = _synchManager.MoreItems.Count > 0;

            // Top items past the primary ones, plus one slot for the more button; e.g. 4 top items
            // with 1 primary and overflow gives 3 + 1 = 4.
            var rightButtonCount = System.Math.Max(0, _synchManager.TopItems.Count - _primaryItemsCount) + (needMoreButton ? 1 : 0);

            for (var i = 0; i < leftCount; i++)
            {
                var topItem = _synchManager.TopItems[i];
                var button = CreateFloatingButton(i, leftCount, topItem.Color);

                _synchManager.SynchButton(topItem, button);
            }

            // Equals rightButtonCount whenever there are at least as many top items as primary
            // ones; it is passed as the count that spaces the right buttons.
            var rightButtonIndex = _synchManager.TopItems.Count - leftCount;
            if (needMoreButton)
                rightButtonIndex++;

            for (var i = leftCount; i < _synchManager.TopItems.Count; i++)
            {
                var topItem = _synchManager.TopItems[i];
                // Indexes run in reverse, so the first right item gets the highest index and sits
                // leftmost, and index 0 at the right edge is kept for the more button; e.g. 3
                // items plus more get 3, 2 and 1.
                var button = CreateRightButton(rightButtonCount - (i - leftCount) - 1, rightButtonIndex, topItem.Caption);

                _synchManager.SynchButton(topItem, button);
            }

            if (needMoreButton)
            {
                // Index 0 puts the more button at the right edge.
                var moreButton = CreateRightButton(0, rightButtonIndex);
                moreButton.Icon = ContextMenuHelper.MoreIcon;

                moreButton.RegisterShowContextMenu(_synchManager.MoreItems);
            }
        }

        private void CreateFrame()
        {
            var frame = new Frame();

            frame.HasShadow = true;
            frame.CornerRadius = 0f;
            frame.BorderColor = UIStyleManager.PrimaryColor.ToColor();
            frame.BackgroundColor = UIStyleManager.PrimaryColor.ToColor();

            // The frame starts MenuFrameOffset down and fills the rest of the height, leaving the
            // top band free for the floating button.
            Children.Add(frame,
                Constraint.Constant(0),
                Constraint.Constant(MenuFrameOffset),
                Constraint.RelativeToParent(x => x.Width),
                Constraint.RelativeToParent(x => x.Height - MenuFrameOffset));
        }
        private IButton CreateFloatingButton(int index, int count, UIColor color)
        {
            // Width of a row of count 72-unit circles with 10-unit gaps; shift is this circle's
            // left edge in the row plus 36. Example: count 1 with parent width 400 gives width 72,
            // shift 36 and GetLeft 200, so the background sits at 164 and the button at 172.
            int width = 72 * count + 10 * (count - 1);
            int shift = index * 72 + index * 10 + 28 + 8;

            double GetLeft(double parentWith)
            {
                return (parentWith - width) / 2 + shift;
            }

            var background = new BoxView
            {
                CornerRadius = 36,
                BackgroundColor = UIStyleManager.BackgroundColor.ToColor()
            };
            // A 72-unit circle placed 10 units above the layout top, framing the 56-unit button
            // with 8 units on each side.
            Children.Add(background,
                Constraint.RelativeToParent(x => GetLeft(x.Width) - 28 - 8),
                Constraint.Constant(-10),
                Constraint.Constant(72),
                Constraint.Constant(72));

            var button = new FloatingActionButtonControl();
            // An item's default color falls back to the primary color.
            button.BackgroundColor = color.IsDefault ? UIStyleManager.PrimaryColor.ToColor() : color.ToColor();

            Children.Add(button,
                Constraint.RelativeToParent(x => GetLeft(x.Width) - 28),
                Constraint.Constant(0),
                Constraint.Constant(56),
                Constraint.Constant(56));

            return button;
        }
        private ImageButtonControl CreateRightButton(int index, int count, string caption = null)
        {
            var button = new ImageButtonControl
            {
                Padding = new Thickness(8d), // Size smaller (image should not be padded)
                Color = UIColors.Green
            };

            Children.Add(button,
                Constraint.RelativeToParent(x =>
                {
                    // A lone right button goes to the left margin only when its caption equals the
                    // literal "Wstecz"; any other caption, including the more button's null, goes
                    // to the right edge.
                    if (count == 1)
                    {
                        return caption == "Wstecz"
                            ? MenuMargin
                            : x.Width - ButtonSize - MenuMargin;
                    }

                    var width = GetAvailableSize(x.Width);
                    // Spreads count buttons evenly, the highest index at the left margin and index
                    // 0 at the right. Example: width 400 gives 390; with count 3 the gap is (390 -
                    // 156) / 2 = 117, so index 0 sits at 343, index 1 at 174 and index 2 at 5.
                    var gap = (width - count * ButtonSize) / (count - 1);

                    var right = MenuMargin + width - index * (ButtonSize + gap) - ButtonSize;

                    return right;
                }),
                Constraint.Constant(MenuFrameOffset + (MenuHeight - MenuFrameOffset - 42) / 2 - MenuMarginBottom),
                Constraint.Constant(42),
                Constraint.Constant(42));

            return button;
        }
        /// <summary>
        /// Width minus MenuMargin on both sides, used both for the slot count in Refresh and for
        /// spacing in CreateRightButton.
        /// </summary>
        private static double GetAvailableSize(double width)
        {
            return width - MenuMargin * 2;
        }
    }
}
