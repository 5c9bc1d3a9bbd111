/*
 * A lookup attribute for properties whose choices are given as (key, text) pairs when the
 * attribute is built, not read from a repository. It builds one DictionaryVM list of DisplayVM
 * rows, returns that same instance as the data source on every call, and binds the focused row,
 * its Key as the value and its Display as the shown text. ItemLookup maps keys back to rows by
 * scanning those same rows. The list's Clear action removes the selection and is shown only when
 * canClear was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Data;
using TalteZa.UI.ViewModels;
using Allaren.UI.Helpers;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.UserFields
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIDynamicDictionaryAttribute : UILookupAttribute
    {
        /// <summary>
        /// Created once per attribute instance and shared by every GetDataSource and GetItemLookup
        /// call, so its focused row is shared state.
        /// </summary>
        private readonly DictionaryVM m_view;

        public UIDynamicDictionaryAttribute(Tuple<int, string>[] values, bool canClear = false, string dictionaryName = null)
        {
            m_view = new DictionaryVM(values, canClear, dictionaryName);
            DataSourceSelectedItemMember = nameof(DictionaryVM.FocusedRow);
            ValueMember = nameof(DisplayVM.Key);
            DisplayMember = nameof(DisplayVM.Display);
        }

        public override object GetDataSource()
        {
            return m_view;
        }

        public override IItemLookup GetItemLookup()
        {
            return new ItemLookup(m_view);
        }

        private class ItemLookup : IItemLookup
        {
            private readonly DictionaryVM m_view;

            public ItemLookup(DictionaryVM view)
            {
                Guard.ArgumentNotNull(view, nameof(view));

                m_view = view;
            }

            public IList<object> Lookup(IList<object> keys)
            {
                // A linear scan over all rows: keys with no matching row are left out, and if
                // several rows share a key, each of them is returned.
                return m_view.Items.Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
            }
        }

        [UIController]
        [UINavigationMenu(nameof(DictionaryVM.Clear))]
        private class DictionaryVM : TalteZaVM
        {
            private readonly DbDictionaryType m_dbType;

            private ChildCollection<DisplayVM> _items;
            private string m_name;
            private bool m_canClear;

            [UIBrowsable(false)]
            public DisplayVM FocusedRow { get; set; }

            [UIList(FocusedRowProperty = nameof(FocusedRow), ShowMenu = false, ShowFind = true, ReadOnly = true, EnterCommand = nameof(Enter))]
            public IList<DisplayVM> Items => GetOrCreateChildCollection(ref _items);

            public DictionaryVM(Tuple<int, string>[] values, bool canClear = false, string name = null)
            {
                m_canClear = canClear;
                m_name = name;
                // Rows keep the order of values; a null values array makes Select throw.
                Items.AddRange(values.Select(x => new DisplayVM(x.Item1, x.Item2)));
            }

            [UIAction(Behavior = UIActionBehavior.Choosing), UIBrowsable(false)]
            public void Enter() { }

            [UIAction(Behavior = UIActionBehavior.Choosing), UIIcon(typeof(AppIcons), nameof(Clear))]
            public void Clear()
            {
                // Clearing leaves no focused row, so the member named by
                // DataSourceSelectedItemMember reads null.
                FocusedRow = null;
            }

            public IUICommandStatus CanClear()
            {
                // Hidden rather than disabled when the attribute was built with canClear false.
                if (!m_canClear)
                    return UICommandStatus.UnavailableHiddenStatus;

                return UICommandStatus.AvailableStatus;
            }

            public override string ToString()
            {
                // Without a name this returns an empty string.
                return m_name ?? "";
            }
        }
    }
}
