/*
 * Lookup attribute for enum properties: one EnumDictionaryVM per attribute serves as the data
 * source and backs the item lookup. Binding uses the FocusedItem, Key and Display members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using ELMEVEX.UI.Attributes;
using TalteZa.UI.ViewModels;

namespace TalteZa.UI.Attributes
{
    public class UIEnumLookupAttribute : UILookupAttribute
    {
        private readonly DictionaryBaseVM<object> m_view;

        /// <summary>
        /// Konstruktor atrybutu <see cref="UIEnumLookupAttribute"/>
        /// </summary>
        /// <param name="enumType">Typ wyliczeniowy <see cref="Enum"/>.</param>
        /// <param name="canClear">Określa czy można wyczyścić kontrolkę.</param>
        public UIEnumLookupAttribute(Type enumType, bool canClear = false)
        {
            // Only enum types are accepted, so any other type fails when the attribute is built.
            if (!enumType.IsEnum)
                throw new InvalidOperationException();

            m_view = new EnumDictionaryVM(enumType, canClear);

            DataSourceSelectedItemMember = "FocusedItem";
            ValueMember = "Key";
            DisplayMember = "Display";
        }

        public override object GetDataSource()
        {
            return m_view;
        }

        /// <summary>
        /// Zwraca <see cref="IItemLookup"/>, który pozwala na wyszukiwanie elementu na podstawie wartości pola.
        /// </summary>
        public override IItemLookup GetItemLookup()
        {
            return new ItemLookup(m_view);
        }

        private class ItemLookup : IItemLookup
        {
            private readonly DictionaryBaseVM<object> m_view;

            public ItemLookup(DictionaryBaseVM<object> view)
            {
                m_view = view;
            }

            public IList<object> Lookup(IList<object> keys)
            {
                // Null when the view's items are not an IList.
                if (!(m_view.Items is System.Collections.IList items)) return null;
                // Keeps the items whose Key is among the given keys, in the view's order rather
                // than the keys' order. Each item scans the whole key list.
                return items.Cast<Allaren.UI.ViewModels.DisplayVM>().Where(x => keys.Contains(x.Key)).Cast<object>().ToList();
            }
        }
    }
}
