using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// A lookup over items a view model gives (<see cref="VendoUILookup.Create{TItem}(Func{IEnumerable{TItem}}, bool)"/>):
    /// the items are read again each time the lookup is asked, so it follows the view model's current items.
    /// </summary>
    public class VendoItemsLookupVM : SelectDisplayVM, IItemLookup
    {
        private readonly Func<IEnumerable<DisplayVM>> m_itemsProvider;

        public VendoItemsLookupVM(Func<IEnumerable<DisplayVM>> itemsProvider, bool canClear = true)
            : base(false, true)
        {
            m_itemsProvider = itemsProvider ?? throw new ArgumentNullException(nameof(itemsProvider));
            CanClear = canClear;

            Reload();
        }

        public bool CanClear { get; }

        private void Reload()
        {
            m_originalItems = null;
            Items.Clear();
            foreach (var item in m_itemsProvider() ?? Enumerable.Empty<DisplayVM>())
                Items.Add(item);
        }

        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            Reload();
            return Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
        }

        public override System.Threading.Tasks.Task<IUICommandResult> Select()
        {
            return System.Threading.Tasks.Task.FromResult((IUICommandResult)UICommand.RequestClose(FocusedRow != null));
        }

        public override string ToString() => NetTranslationsHelper._TX("Wybór");
    }
}
