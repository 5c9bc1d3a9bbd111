/*
 * Mirrors ItemsSource into the crumb bar's items. Each replacement or change notification clears
 * Control.Items and creates one item per element. The caption comes from DisplayMember or the
 * element's text, and a click passes the captured link to SectionController. Unlike the button
 * panel, there is no item limit and every element gets an item.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using FenraNix.UI.Controls.Navigations;
using FenraNix.UI.Runtime;
using FenraNix.Utils;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A crumb bar showing the items of a collection; clicking an item opens its link (LinkMember, or the item itself).
    /// </summary>
    internal class BindingCrumbBarControl : IVisualControl, IControlWithSectionController, IControlWithCleanupBindings
    {
        private IEnumerable _itemsSource;
        private MemberDelegateCache _displayMember;
        private MemberDelegateCache _linkMember;

        private ICrumbBarControl Control { get; }

        public IControlVisualController VisualController => Control.VisualController;
        public ISectionController SectionController { get; set; }

        public string DisplayMember
        {
            get => _displayMember.MemberName;
            set => _displayMember = new MemberDelegateCache(value);
        }
        public string LinkMember
        {
            get => _linkMember.MemberName;
            set => _linkMember = new MemberDelegateCache(value);
        }
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                // Rebuild runs only when SetSource reports that the source actually changed.
                if (BindingSourceHelper.SetSource(ref _itemsSource, value, OnItemsChanged))
                    Rebuild();
            }
        }

        public BindingCrumbBarControl(ICrumbBarControl control)
        {
            Control = control ?? throw new ArgumentNullException(nameof(control));
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        private void Rebuild()
        {
            // Clearing first means that a null source leaves an empty bar.
            Control.Items.Clear();
            if (_itemsSource == null)
                return;

            foreach (var source in _itemsSource)
            {
                var item = Control.CreateItem();
                item.Caption = _displayMember.IsEmpty ? source?.ToString() : _displayMember[source]?.ToString();
                // The link is taken at rebuild time and captured by the click handler; it is not
                // re-read on click.
                var link = _linkMember.IsEmpty ? source : _linkMember[source];
                item.Click += (_, _) => SectionController?.ExecuteLinkAsync(link);
                Control.Items.Add(item);
            }
        }

        void IControlWithCleanupBindings.CleanupBindings()
        {
            // Detaches from the source; the crumbs already shown remain.
            BindingSourceHelper.SetSource(ref _itemsSource, null, OnItemsChanged);
        }
    }
}
