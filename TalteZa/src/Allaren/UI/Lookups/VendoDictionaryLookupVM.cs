using System.Collections.Generic;
using System.Linq;
using FenraNix.UI;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// The items of one of the app's dictionaries (<see cref="VendoDictionaryType"/>) to choose from, and the lookup of the
    /// chosen keys (AllarenDictionaryLookupVM is the same class).
    /// </summary>
    public class VendoDictionaryLookupVM : SelectDisplayVM, IItemLookup
    {
        public VendoDictionaryLookupVM(VendoDictionaryType dictionaryType, bool canClear = false, int? kind = null)
            : base(false, true)
        {
            DictionaryType = dictionaryType;
            CanClear = canClear;
            Kind = kind;

            Reload();
        }

        private global::DataFilter _recordFilters;

        public VendoDictionaryType DictionaryType { get; }

        /// <summary>The kind the dictionary's records are narrowed to (e.g. the statuses of one order kind), or null.</summary>
        public int? Kind { get; }

        public bool CanClear { get; }

        /// <summary>Narrows the dictionary's records (the filters of <see cref="VendoDictionaries"/>).</summary>
        public global::DataFilter RecordFiltersCore
        {
            get => _recordFilters;
            set
            {
                _recordFilters = value;
                Reload();
            }
        }

        private void Reload()
        {
            m_originalItems = null;
            Items.Clear();
            foreach (var item in LoadItems())
                Items.Add(item);
        }

        /// <summary>The chosen item with its key and text, or null.</summary>
        public IKeyWithDisplayName ItemsFocused => FocusedRow == null ? null : new RecordWithDisplayName(FocusedRow.Key, FocusedRow.Display);

        protected virtual IEnumerable<DisplayVM> LoadItems()
        {
            return (VendoDictionaries.GetDictionaryByType(DictionaryType, Kind, RecordFiltersCore) ?? new List<global::TalteZa.Entities.IDictionaryItem>())
                .Select(x => new DisplayVM(x.Id, x.Name));
        }

        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            return Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
        }

        public override System.Threading.Tasks.Task<IUICommandResult> Select()
        {
            return System.Threading.Tasks.Task.FromResult((IUICommandResult)UICommand.RequestClose(FocusedRow != null));
        }

        public override string ToString() => NetTranslationsHelper._TX("Wybór");
    }
}
