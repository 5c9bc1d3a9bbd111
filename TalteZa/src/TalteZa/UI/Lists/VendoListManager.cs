using System;
using System.Linq;
using Allaren.API.DTO;
using Allaren.UI;
using Allaren.UI.ViewModels;
using TalteZa.Modules.ApplicationShortcuts.ViewModels;
using TalteZa.Modules.Articles.ViewModels;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Orders.ViewModels;

namespace TalteZa.UI.Lists
{
    /// <summary>
    /// The app's record lists (<see cref="VendoListType"/>): the list of a record type, and choosing records from a list in a dialog.
    /// </summary>
    public static class VendoListManager
    {
        /// <summary>
        /// The list that shows records of <paramref name="dataType"/>; null when the type has none.
        /// </summary>
        public static VendoListType? GetListType(TypDanychRekordu dataType)
        {
            switch (dataType)
            {
                case TypDanychRekordu.Klient:
                case TypDanychRekordu.Kontrahent:
                    return VendoListType.Clients;
                case TypDanychRekordu.Towar:
                    return VendoListType.Articles;
                case TypDanychRekordu.Zdarzenie:
                    return VendoListType.Events;
                case TypDanychRekordu.Zlecenie:
                case TypDanychRekordu.Zamowienie:
                    return VendoListType.Orders;
                case TypDanychRekordu.SkrotyGrupy:
                    return VendoListType.ApplicationShortcutsGroups;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Shows the list of <paramref name="listType"/> for choosing one record; <paramref name="onSelected"/> gets its ID.
        /// </summary>
        public static void ShowSelectListDialog(VendoListType listType, Action<int> onSelected)
        {
            ShowSelectListDialog(CreateList(listType), null, false, onSelected);
        }

        /// <summary>
        /// Shows <paramref name="list"/> (with <paramref name="filter"/>, an <see cref="IFilter"/>, when given) for choosing one record,
        /// or several when <paramref name="multiple"/>; <paramref name="onSelected"/> gets the ID of each chosen record,
        /// then <paramref name="onClosed"/> runs (also when nothing was chosen).
        /// </summary>
        public static void ShowSelectListDialog(ListVM list, object filter, bool multiple, Action<int> onSelected, Action onClosed = null)
        {
            if (filter is IFilter listFilter)
                list.Filter?.ChangeFilter(listFilter);
            list.IsMultipleSelectMode = multiple;

            AllarenUIManager.ShowSelectDialog(list, x =>
            {
                if (x == null)
                {
                    onClosed?.Invoke();
                    return;
                }
                var ids = x.SelectedRows.Select(row => row is ListItemVM item ? item.Id : (row as DisplayVM)?.Key as int?).Where(id => id != null).ToList();
                foreach (var id in multiple ? ids : ids.Take(1))
                    onSelected(id.Value);
                onClosed?.Invoke();
            });
        }

        internal static ListVM CreateList(VendoListType listType)
        {
            switch (listType)
            {
                case VendoListType.Clients:
                    return new ClientsVM();
                case VendoListType.Articles:
                    return new ArticlesVM();
                case VendoListType.Events:
                    return new EventsVM(isCalendarView: false);
                case VendoListType.Orders:
                    return new OrdersVM(null);
                case VendoListType.ApplicationShortcutsGroups:
                    return new ApplicationShortcutsGroupsVM();
                default:
                    throw new NotSupportedException(listType.ToString());
            }
        }
    }
}
