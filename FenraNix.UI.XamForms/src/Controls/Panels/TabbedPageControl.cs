/*
 * Presents a tabbed page whose logical page list, Pages, may hold hidden pages, while the platform
 * Children list holds only the visible ones in the same relative order. PageCollection performs
 * every change to Children under a _changing flag and throws when Children changes any other way.
 * OnCurrentPageChanged tells both the departing and the arriving page that their visibility
 * changed, through PageLayout. IsActivePageChanging is true from the moment CurrentPage starts
 * changing until that handler finishes. Nested TabbedPage instances come from CreatePage and
 * report themselves visible only while they are the owner's active page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using System.Linq;
using FenraNix.Collections.ObjectModel;
using FenraNix.UI.Controls;
using FenraNix.UI.Controls.Panels;
using FenraNix.Utils;
using FenraNix.UI.Controls.Common;
using FenraNix.UI.XamForms.Controls.Common;

namespace FenraNix.UI.XamForms.Controls.Panels
{
    public class TabbedPageControl : TabbedPage, ITabbedControl
    {
        public event EventHandler ActivePageChanged
        {
            add { CurrentPageChanged += value; }
            remove { CurrentPageChanged -= value; }
        }

        public IControlVisualController VisualController { get; }


        /// <summary>
        /// The setter casts to the nested TabbedPage type, so only pages made by CreatePage can be
        /// activated.
        /// </summary>
        public ITabbedPage ActivePage
        {
            get => (ITabbedPage)CurrentPage;
            set => CurrentPage = (TabbedPage)value;
        }
        public IList<ITabbedPage> Pages { get; }

        public bool IsActivePageChanging
        {
            get;
            private set;
        }


        internal Func<bool> ExecuteBackButtonFunc { get; set; }


        public TabbedPageControl()
        {
            VisualController = new XamFormsControlInfo(this);
            Visual = VisualMarker.Material;

            Pages = new PageCollection(this);
            Children.ToCastListUnsafe<Page, ITabbedPage>();
        }


        public ITabbedPage CreatePage() => new TabbedPage(this);

        /// <summary>
        /// Lets internal callers trigger the protected back-button handling of the page.
        /// </summary>
        internal bool CallBackButtonPressed()
        {
            return OnBackButtonPressed();
        }

        protected override void OnPropertyChanging(string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == nameof(CurrentPage))
                IsActivePageChanging = true;
        }
        /// <summary>
        /// The flag is reset in finally, so an exception while notifying pages cannot leave
        /// IsActivePageChanging stuck at true.
        /// </summary>
        protected override void OnCurrentPageChanged()
        {
            try
            {
                base.OnCurrentPageChanged();

                ((_oldCurrentPage as IControl)?.VisualController as PageLayout)?.RaiseVisibleChanged();
                // Notifies the old page, then records and notifies the new one, so each page
                // re-evaluates IsContentVisible against the new ActivePage.
                _oldCurrentPage = (TabbedPage)CurrentPage;
                ((_oldCurrentPage as IControl)?.VisualController as PageLayout)?.RaiseVisibleChanged();
            }
            finally
            {
                IsActivePageChanging = false;
            }
        }


        #region Pages

        private class PageCollection : ListCollection<ITabbedPage>
        {
            private readonly TabbedPageControl _owner;

            private bool _changing;


            public PageCollection(TabbedPageControl owner)
            {
                _owner = owner;
                _owner.ChildAdded += (s, e) => OnChildrenCollectionChanged();
                _owner.ChildRemoved += (s, e) => OnChildrenCollectionChanged();
                _owner.ChildrenReordered += (s, e) => OnChildrenCollectionChanged();
            }

            /// <summary>
            /// Hidden pages are kept in Pages but not in Children. Still, the handler is attached
            /// so that a later visibility change can insert them.
            /// </summary>
            protected override void OnItemInserted(int index, ITabbedPage item)
            {
                base.OnItemInserted(index, item);

                var page = (Page)item;
                page.PropertyChanged += Page_PropertyChanged;

                if (page.IsVisible)
                {
                    // Converts the logical index to a Children index by counting visible pages
                    // before it. Inserting at logical index 3 after pages with visibility [true,
                    // false, true] gives Children index 2.
                    if (index > 0)
                        index = this.Take(index).Count(x => ((Page)x).IsVisible);

                    _changing = true;
                    try
                    {
                        _owner.Children.Insert(index, page);
                    }
                    finally
                    {
                        _changing = false;
                    }
                }
            }
            protected override void OnItemRemoved(int index, ITabbedPage item)
            {
                base.OnItemRemoved(index, item);

                var page = (Page)item;
                page.PropertyChanged -= Page_PropertyChanged;

                // Removal from Children is attempted even for a hidden page that was never added
                // there.
                _changing = true;
                try
                {
                    _owner.Children.Remove(page);
                }
                finally
                {
                    _changing = false;
                }
            }

            private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == IsVisibleProperty.PropertyName)
                {
                    var page = (Page)sender;
                    // Nothing to do when presence in Children already matches visibility, which
                    // also makes repeated notifications harmless.
                    if (page.IsVisible == _owner.Children.Contains(page))
                        return;

                    _changing = true;
                    try
                    {
                        if (!page.IsVisible)
                            _owner.Children.Remove(page);
                        else
                        {
                            // Same translation as on insert: the position in Children is the
                            // number of visible pages that come before this one in Pages.
                            var pageIndex = IndexOf((ITabbedPage)page);
                            if (pageIndex > 0)
                                pageIndex = this.Take(pageIndex).Count(x => ((Page)x).IsVisible);

                            _owner.Children.Insert(pageIndex, page);
                        }
                    }
                    finally
                    {
                        _changing = false;
                    }
                }
            }

            /// <summary>
            /// Raised for every change to the owner's Children list. Changes made by this
            /// collection set _changing first, so only outside edits throw.
            /// </summary>
            private void OnChildrenCollectionChanged()
            {
                if (!_changing)
                    throw new NotSupportedException("Can not change Children collection directly. Use Pages collection instead.");
            }
        }

        #endregion
        #region TabbedPage

        private class TabbedPage : ContentPageControl, ITabbedPage
        {
            public TabbedPageControl Owner { get; }

            public string Caption
            {
                get => Title;
                set => Title = value;
            }


            /// <summary>
            /// Each page gets a PageLayout as its visual controller, which ties its content
            /// visibility to being the active tab.
            /// </summary>
            public TabbedPage(TabbedPageControl tabbedPageControl) : base(true)
            {
                VisualController = new PageLayout(this);
                Owner = tabbedPageControl;
            }


            protected override void OnAppearing()
            {
                base.OnAppearing();

                var pageControl = (TabbedPageControl)Parent;

                // On the very first appearance of the initially current page, no CurrentPage
                // change has happened yet, so the change handler is run by hand once to raise the
                // visibility notifications.
                if (pageControl._firstAppearing && pageControl.CurrentPage == this)
                {
                    pageControl.OnCurrentPageChanged();
                    pageControl._firstAppearing = false;
                    return;
                }

                // On later appearances, every PlaceholderControl in the content tree is told to
                // re-check its visibility. The pass is posted through UIManager rather than run
                // inside OnAppearing.
                UIManager.Post(this, () =>
                {
                    foreach (var placeholder in XamFormsTypesConverter.ToView(Content).Recursive<Element>(x => ((IElementController)x)?.LogicalChildren).OfType<PlaceholderControl>())
                    {
                        placeholder.OnVisibleChanged();
                    }
                });
            }
        }

        #endregion
        #region PageLayout

        private class PageLayout : XamFormsControlInfo
        {
            /// <summary>
            /// Content counts as visible only while this page is the owner's active page, not
            /// merely when the page itself is visible.
            /// </summary>
            public override bool IsContentVisible => ((TabbedPage)Control).Owner.ActivePage == Control;


            public PageLayout(Page control) : base(control)
            {
            }

            internal void RaiseVisibleChanged() => OnVisibleChanged();
        }

        #endregion

        private bool _firstAppearing = true;
        private ITabbedPage _oldCurrentPage;
    }
}
