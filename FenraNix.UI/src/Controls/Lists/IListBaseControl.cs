/*
 * Shared list contract with an untyped DataSource and its change event, header and find panel
 * switches, separate edit permissions for items and for the collection, an item click event and an
 * item context menu.
 */
using System;
using FenraNix.UI.Controls.Menus;

namespace FenraNix.UI.Controls.Lists
{
    public interface IListBaseControl : IControlWithFocusedItem
    {
        event EventHandler<UIItemEventArgs> ItemClick;
        event EventHandler DataSourceChanged;

        object DataSource { get; set; }

        bool ColumnHeadersVisible { get; set; }
        bool FindPanelVisible { get; set; }
        string FindFilterText { get; set; }

        bool AllowEditItems { get; set; }
        bool AllowEditCollection { get; set; }

        ContextMenuSource ItemMenu { get; set; }
    }
}
