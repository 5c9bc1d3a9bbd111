/*
 * Hosts tab pages behind a Pages list that is the only allowed way to change the tab set.
 * PageCollection copies each page into the base Children collection only while the page is
 * visible, and moves it in and out as IsVisible changes. It throws if Children changes while its
 * guard flag is not set. Pages come from CreatePage, and the nested page type reports its first
 * appearance back to the owner; later current-page changes also send the toolbar update message.
 * Later appearances instead post a pass that calls OnVisibleChanged on placeholder controls inside
 * the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using ELMEVEX.Collections.ObjectModel;
using ELMEVEX.UI.Desktop.Controls.Panels;
using Xamarin.Forms;
using ELMEVEX.UI.XamForms.Controls.Common;
using ELMEVEX.UI.XamForms.Controls.Menu;
using ELMEVEX.UI.Desktop.Controls;

namespace ELMEVEX.UI.XamForms.Controls.Panels
{
	/// <summary>
	/// Контрол вкладочной страницы.
	/// </summary>
	public class TabbedPageControl : Xamarin.Forms.TabbedPage, ITabbedControl, ITabbedControlEvents
	{
		/// <summary>
		/// Stays true until the page that is current when the control first appears runs its
		/// OnAppearing; while it is true, OnCurrentPageChanged skips the toolbar update message.
		/// </summary>
		private bool m_firstAppearing = true;
		private readonly IControlLayout m_controlInfo;

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="TabbedPageControl"/>.
		/// </summary>
		public TabbedPageControl()
		{
			m_controlInfo = new XamFormsControlInfo(this);
			// Created before any page is added, so its ChildAdded, ChildRemoved and
			// ChildrenReordered handlers guard every later change to Children.
			Pages = new PageCollection(this);
			CollectionHelper.UnsafeCastList<Page, ITabbedPage>(Children);
		}

		/// <summary>
		/// Gets or sets активная страница.
		/// </summary>
		public ITabbedPage ActivePage
		{
			get => (ITabbedPage)CurrentPage;
			// Only pages built by CreatePage pass this cast.
			set => CurrentPage = (TabbedPage)value;
		}

		/// <summary>
		/// Gets список страниц.
		/// </summary>
		public IList<ITabbedPage> Pages { get; }

		/// <summary>
		/// Может содержать любые данные, ассоциированные с данным объектом.
		/// </summary>
		public object Tag { get; set; }

		/// <summary>
		/// Forwards subscriptions to the base CurrentPageChanged event, so handlers also see the
		/// notification raised from the first appearance.
		/// </summary>
		public event EventHandler ActivePageChanged { add { CurrentPageChanged += value; } remove { CurrentPageChanged -= value; } }

		public ITabbedPage CreatePage() => new TabbedPage();

		/// <summary>
		/// Gets интерфейс элемента управления.
		/// </summary>
		public IControlLayout GetControlInfo() => m_controlInfo;

		/// <summary>
		/// Called both by the framework and from the nested page's first OnAppearing; during that
		/// first call m_firstAppearing is still true, so only the base notification happens.
		/// </summary>
		protected override void OnCurrentPageChanged()
		{
			base.OnCurrentPageChanged();
			if (!m_firstAppearing)
				IconToolbarItem.SendUpdateToolbarItemsMessage(this);
		}

		private class PageCollection : ListCollection<ITabbedPage>
		{
			private readonly TabbedPageControl m_owner;

			public PageCollection(TabbedPageControl owner)
			{
				m_owner = owner;
				m_owner.ChildAdded += (s, e) => OnChildrenCollectionChanged();
				m_owner.ChildRemoved += (s, e) => OnChildrenCollectionChanged();
				m_owner.ChildrenReordered += (s, e) => OnChildrenCollectionChanged();
			}

			/// <summary>
			/// Set around each change this collection makes to the owner's Children; any Children
			/// change seen while it is false throws NotSupportedException.
			/// </summary>
			bool m_changing = false;

			protected override void OnItemInserted(int index, ITabbedPage item)
			{
				base.OnItemInserted(index, item);
				var contentPage = (Page)item;
				contentPage.PropertyChanged += Page_PropertyChanged;
				// Hidden pages stay in Pages only; Page_PropertyChanged inserts them into Children
				// once they become visible.
				if (contentPage.IsVisible)
				{
					// Maps the Pages index to a Children index by counting the visible pages
					// before it: with Pages A (visible), B (hidden), C (visible), a visible page
					// inserted at index 3 goes to Children index 2.
					if (index > 0)
						index = this.Take(index).Count(x => ((Page)x).IsVisible);
					m_changing = true;
					try
					{
						m_owner.Children.Insert(index, contentPage);
					}
					finally
					{
						m_changing = false;
					}
				}
			}

			protected override void OnItemRemoved(int index, ITabbedPage item)
			{
				base.OnItemRemoved(index, item);
				var contentPage = (Page)item;
				// The Children removal runs even for a hidden page that was never in Children.
				contentPage.PropertyChanged -= Page_PropertyChanged;
				m_changing = true;
				try
				{
					m_owner.Children.Remove(contentPage);
				}
				finally
				{
					m_changing = false;
				}
			}

			private void Page_PropertyChanged(object sender, PropertyChangedEventArgs e)
			{
				if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
				{
					var contentPage = (Page)sender;
					// Returns when Children already matches the new visibility, so a page is never
					// added twice or removed when absent.
					if (contentPage.IsVisible == m_owner.Children.Contains(contentPage))
						return;
					m_changing = true;
					try
					{
						if (!contentPage.IsVisible)
							m_owner.Children.Remove(contentPage);
						else
						{
							var index = IndexOf((ITabbedPage)contentPage);
							if (index > 0)
								index = this.Take(index).Count(x => ((Page)x).IsVisible);
							m_owner.Children.Insert(index, contentPage);
						}
					}
					finally
					{
						m_changing = false;
					}
				}
			}

			private void OnChildrenCollectionChanged()
			{
				if (!m_changing)
					throw new NotSupportedException("Can not change Children collection directly. Use Pages collection instead.");
			}
		}

		/// <summary>
		/// Страница контрола должна реализовывать эти интерфейсы IPage, IContentControl, IControl
		/// </summary>
		private class TabbedPage : ContentPageControl, ITabbedPage
		{
			private readonly IControlLayout m_controlInfo;

			object IContentControl.Content { get => Content; set => Content = (View)value; }

			public string Caption { get => Title; set => Title = value; }

			public string Name { get; set; }

			public object Tag { get; set; }

			public TabbedPage()
			{
				m_controlInfo = new XamFormsControlInfo(this);
			}

			public IControlLayout GetControlInfo()
			{
				return m_controlInfo;
			}

			protected override void OnAppearing()
			{
				base.OnAppearing();
				// Relies on the page's parent being the control that holds it in Pages.
				var owner = (TabbedPageControl)Parent;

				// The first appearance of the current page fires the owner's deferred notification
				// once and then clears the flag, so later changes send the toolbar message.
				if (owner.m_firstAppearing && (owner.CurrentPage == this))
				{
					owner.OnCurrentPageChanged();
					owner.m_firstAppearing = false;
				}
				else
					UIManager.Post(this, () =>
					{
						// Runs later through UIManager.Post, walking the content's logical
						// descendants and telling each PlaceholderControl that its visibility may
						// have changed.
						foreach (var x in Content.GetRecursive<Element>(x => ((IElementController)x)?.LogicalChildren).OfType<PlaceholderControl>())
							x.OnVisibleChanged();
					});
			}
		}
	}
}
