/*
 * Provides searchable pick lists. DictionaryBaseVM projects the given items into key/display pairs
 * once, at construction. It lists them through a ReportSource filtered by the search text,
 * resolves keys back to entries with Lookup, and offers a Clear action when allowed. DictionaryVM
 * is the form for items that are already key/display pairs.
 */
using System;
using System.Linq;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;

using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.ViewModels
{
    public class DictionaryVM : DictionaryBaseVM<DisplayVM>
    {
		public DictionaryVM(System.Collections.Generic.IList<DisplayVM> items, bool canClear)
            : base(items, x => x.Key, x => x.Display, canClear)
        {
        }

	}

    [UIController]
    [UINavigationMenu(nameof(Clear))]
    public class DictionaryBaseVM<TModel> : ListVM, IItemLookup
    {
        private TreeRelationObject.ChildCollection<DisplayVM> _items;

        protected bool m_canClear;

        protected System.Collections.Generic.IList<DisplayVM> m_items;

		public DictionaryBaseVM(System.Collections.Generic.IList<TModel> items, bool canClear = false) : this(items, null, null, canClear)
        {
        }

		/// <summary>
		/// Without providers, the key is the item itself and the display text is its ToString
		/// result.
		/// </summary>
		public DictionaryBaseVM(System.Collections.Generic.IList<TModel> items, Func<TModel, object> keyProvider, Func<TModel, string> displayProvider, bool canClear = false) : base(true)
        {
            Guard.ArgumentNotNull(items, nameof(items));

            m_canClear = canClear;
			keyProvider = keyProvider ?? (x => x);
			displayProvider = displayProvider ?? (x => x.ToString());
            // This is a copied projection, so later changes to the passed list are not seen.
            m_items = items.Select(x => new DisplayVM(keyProvider(x), displayProvider(x))).ToList();

			Items = new ReportSource<DisplayVM, DisplayVM>(x =>
            {
                // The filter is rebuilt from the current SearchFilter on every query. A null
                // search acts as empty, and a null Display is matched as empty text. A limit of
                // 100 is passed to the ReportSource.
                var filter = FilterBuildHelper.CreateFilter(SearchFilter ?? string.Empty, true);

                return m_items.Where(it => filter(it.Display ?? string.Empty)).ToList();
            }, 
            x => x, 
            maxDataLimit: 100);
            FocusSearch();
        }
        
        [UIBrowsable(false)]
        [UIAction(Behavior = UIActionBehavior.Clear)]
        public void Enter()
        {
        }

        [UIAction(Behavior = UIActionBehavior.Clear)]
        [UIIcon(typeof(AppIcons), "Clear")]
        public void Clear()
        {
            // Clearing removes the focused item, and the action behaves as a clear.
            FocusedItem = null;
        }

        public System.Collections.Generic.IList<object> Lookup(System.Collections.Generic.IList<object> keys)
        {
            // Keys are matched with Equals, so boxed enum keys match by value. Results follow the
            // stored order rather than the key order, and keys with no match are skipped.
            return m_items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
        }

        public IUICommandStatus CanClear()
        {
            if (!m_canClear)
            {
                // When clearing is not allowed, the action is hidden, not just disabled.
                return UICommandStatus.UnavailableHiddenStatus;
            }

            return UICommandStatus.AvailableStatus;
        }

        public override string ToString()
        {
            return "Wybierz";
        }
    }
}
