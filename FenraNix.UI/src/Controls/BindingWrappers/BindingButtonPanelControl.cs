/*
 * Fills a container with one button per item of ItemsSource. All buttons are rebuilt when the
 * source is replaced, when the change handler given to BindingSourceHelper.SetSource fires, or
 * when RefreshItems is called. Each button takes its caption, icon and color from the member
 * caches. Its click hands the item's link to SectionController.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A panel of buttons, one per item of a collection (UIButtonsAttribute): caption, icon and color from the item's members,
    /// a click opens the item's link (LinkMember, or the item itself).
    /// </summary>
    internal class BindingButtonPanelControl : IVisualControl, IControlWithSectionController, IControlWithCleanupBindings, IControlWithRefreshItems
    {
        private readonly List<IButtonControl> _buttons = new List<IButtonControl>();
        private readonly Func<IButtonControl> _createButton;
        private IEnumerable _itemsSource;
        private MemberDelegateCache _iconMember;
        private MemberDelegateCache _captionMember;
        private MemberDelegateCache _colorMember;
        private MemberDelegateCache _linkMember;

        private IContainerControl Panel { get; }

        public IControlVisualController VisualController => Panel.VisualController;
        public ISectionController SectionController { get; set; }

        public string IconMember { get => _iconMember.MemberName; set => _iconMember = new MemberDelegateCache(value); }
        public string CaptionMember { get => _captionMember.MemberName; set => _captionMember = new MemberDelegateCache(value); }
        public string ColorMember { get => _colorMember.MemberName; set => _colorMember = new MemberDelegateCache(value); }
        public string LinkMember { get => _linkMember.MemberName; set => _linkMember = new MemberDelegateCache(value); }
        /// <summary>
        /// When set, buttons get a null caption and only the icon member is used.
        /// </summary>
        public bool IconsOnly { get; set; }
        /// <summary>
        /// Most buttons shown (0: all).
        /// </summary>
        public int MaximumColumns { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                // Rebuild runs only when SetSource reports that the source changed.
                if (BindingSourceHelper.SetSource(ref _itemsSource, value, OnItemsChanged))
                    Rebuild();
            }
        }

        public BindingButtonPanelControl(IContainerControl panel, Func<IButtonControl> createButton)
        {
            Panel = panel ?? throw new ArgumentNullException(nameof(panel));
            _createButton = createButton ?? throw new ArgumentNullException(nameof(createButton));
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();
        public void RefreshItems() => Rebuild();

        private void Rebuild()
        {
            // Every rebuild discards all existing buttons and creates new ones; no button is
            // reused.
            foreach (var button in _buttons)
                Panel.RemoveChild(button);
            _buttons.Clear();

            if (_itemsSource == null)
                return;

            foreach (var item in _itemsSource)
            {
                // The limit counts buttons actually added. With MaximumColumns 3 and five items,
                // only the first three items get buttons; items whose factory call returned null
                // do not use up the limit.
                if (MaximumColumns > 0 && _buttons.Count >= MaximumColumns)
                    break;

                var button = _createButton();
                if (button == null)
                    continue;

                button.Caption = IconsOnly ? null : _captionMember.IsEmpty ? item?.ToString() : _captionMember[item]?.ToString();
                if (!_iconMember.IsEmpty)
                    button.Icon = _iconMember[item];
                // The color member's value is applied only when it is a UIColor; any other value
                // leaves the button's color unchanged.
                if (!_colorMember.IsEmpty && _colorMember[item] is UIColor color)
                    button.Color = color;

                // The link is read once, when the button is built, and captured. A later change to
                // the item's link member shows only after the next rebuild.
                var link = _linkMember.IsEmpty ? item : _linkMember[item];
                // SectionController is read at click time, so a click does nothing while it is
                // null.
                button.Click += (_, _) => SectionController?.ExecuteLinkAsync(link);

                Panel.InsertChild(button, null);
                _buttons.Add(button);
            }
        }

        void IControlWithCleanupBindings.CleanupBindings()
        {
            // Detaches from the source only; the buttons already shown stay in the panel.
            BindingSourceHelper.SetSource(ref _itemsSource, null, OnItemsChanged);
        }
    }
}
