/*
 * Gives the filter view model a storage key and explicit IFilterVM members. The key comes from the
 * filter name plus the connection mode, so online and offline filters are saved separately. Save
 * writes the current Model under that key behind a progress window. Lists in select mode never
 * save.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using FenraNix.UI.Controls;
using Allaren.Data;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Common;
using Allaren.Data.Filters;
using Allaren.Data.Repositories;
using Allaren.Framework;
using Allaren.Utils;

namespace Allaren.UI.ViewModels
{
    public partial class FilterVM<T>
    {
        public string FilterKey
        {
            get
            {
                return m_filterKey;
            }
        }

        public string FilterName
        {
            get
            {
                return m_filterName;
            }
        }

        [DisplayName("Zapisz")]
        public async Task Save()
        {
            // A list opened for picking a record does not overwrite its stored filter.
            if (_parentVM?.IsSelectMode == true)
                return;

            await VendoUIManager.ShowProgressWindowAsync(this, NetTranslationsHelper._TX("Zapisywanie filtrów"), async () =>
            {
                // Saves under m_filterKey, which ChangeFilterName sets in the shown code.
                await VendoUnitOfWork.Instance.GetRepository<IListFilterRepository>().SetValue(m_filterKey, Model);
            });
        }
        public void ChangeFilterName(string name)
        {
            m_filterName = name;
            // A name of "Orders" gives "OrdersOnline" when online and "OrdersOffline" otherwise.
            // IsOnline is read at the moment of this call.
            m_filterKey = m_filterName + (VendoAppContext.IsOnline ? "Online" : "Offline");
        }

        /// <summary>Whether the filter is kept as the list's filter by itself; a page opened from a shortcut turns it off (it keeps the shortcut's filter).</summary>
        public bool AutoSave { get; set; } = true;

        /// <summary>
        /// Because this is async void, callers through IFilterVM cannot await the save.
        /// </summary>
        async void IFilterVM.Save() => await Save();

        void IFilterVM.ChangeFilter(IFilter filter)
        {
            // Any filter that is not a T, including null, throws InvalidOperationException.
            if (filter is not T virginFilter)
                throw new InvalidOperationException();

            ChangeFilter(virginFilter);
        }
        public void ChangeFilter(T filter)
        {
            // This only replaces Model; it does not save it.
            this.Model = filter;
        }
    }
}
