/*
 * Supplies a lookup editor whose choices come from a fixed list of key/display items. The
 * constructor wraps the items in one DictionaryVM. GetDataSource hands that view model to the
 * editor, and GetItemLookup returns a lookup over the same instance that turns stored keys back
 * into items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Modules.Reports.ViewModels;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.XamForms;
using Allaren.API.DTO;
using Allaren.API.DTO.Interfejsy;
using TalteZa.UI.ViewModels;
using DictionaryVM = TalteZa.UI.ViewModels.DictionaryVM;

namespace TalteZa.Modules.Reports.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIReportDictionaryAttribute : UILookupAttribute
    {
        private readonly DictionaryVM m_view;

        public UIReportDictionaryAttribute(IList<DisplayVM> items, KluczWartoscDTO selected)
        {
            m_view = new DictionaryVM(items, true);
            // These member names tell the lookup where the focused item lives on the source, and
            // which item properties supply the stored key and the shown text.
            DataSourceSelectedItemMember = nameof(DictionaryVM.FocusedItem);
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
                // If the view's Items is not a non-generic IList, the result is null rather than
                // an empty list.
                if (!(m_view.Items is System.Collections.IList items)) return null;
                // Keys are matched with Contains, so they must be equal to DisplayVM.Key. Keys
                // with no item are dropped, and the result follows item order rather than key
                // order.
                return items.Cast<DisplayVM>().Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
            }
        }
    }
}
