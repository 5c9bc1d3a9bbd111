/*
 * Provides a lookup editor whose choices are records of a named report, plus a static cache that
 * maps a report name and key array to a chosen record with its display text. GetDataSource fetches
 * the mobile report definition from the API and wraps it in a ReportSelectVM. That view model's
 * Choose and Enter commands put chosen records into ReportLookupManager, and ItemLookup later
 * reads them back by report name and keys. A lookup finds only records previously stored with Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.Reports.ViewModels;
using Allaren.UI.ViewModels;
using Allaren.Logic;
using Allaren.API.DTO.Interfejsy.Raporty;

namespace TalteZa.Modules.Reports.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIReportRecordAttribute : UILookupAttribute
    { 
        private readonly string m_reportName;
        private readonly object m_value;
        private ReportSelectVM m_dataSource;

        public UIReportRecordAttribute(string reportName, object value)
        {
            m_reportName = reportName;
            m_value = value;
            // The editor reads the selection from ReportSelectVM.Display, and stores
            // ReportSelectItem.Keys as the value.
            DataSourceSelectedItemMember = nameof(ReportSelectVM.Display);
            ValueMember = nameof(ReportSelectItem.Keys);
            DisplayMember = nameof(ReportSelectItem.Display);
        }

        public override object GetDataSource()
        {
            // The data source is created on first use. If no definition is found, null is returned
            // and the field stays null, so the next call asks the API again.
            if (m_dataSource == null)
            {
                var request = new RaportDefinicjaZapytanieDTO { Paczka = "Podstawowa", Raport = m_reportName };
                var definition = ProfileManager.Instance.Api.AllarenUserContext.InterfejsyRaporty.DefinicjeMobilne(request, null).FirstOrDefault();
                if (definition == null) return null;
                m_dataSource = new ReportSelectVM(definition);
            }
            return m_dataSource;
        }

        public override IItemLookup GetItemLookup()
        {
            return new ItemLookup(m_reportName);
        }

        private class ItemLookup : IItemLookup
        {
            private string m_reportName;
            public ItemLookup(string reportName)
            {
                m_reportName = reportName;
            }

            public IList<object> Lookup(IList<object> keys)
            {
                // A key is either an array of record ids (multi-select) or a single int. Array
                // elements must be boxed ints or Cast<int> throws.
                return keys.Select(x =>
                {
                    if (x is Array array)
                    {
                        return ReportLookupManager.Lookup(m_reportName, array.Cast<int>().ToArray());
                    }
                    else if (x is int value)
                    {
                        return ReportLookupManager.Lookup(m_reportName, new[] { value });
                    }
                    // Keys of other types, and keys not found in the cache, yield null and are
                    // filtered out, so the result can be shorter than keys.
                    return null;
                }).Where(x => x != null).Cast<object>().ToList();
            }
        }
    }

    public static class ReportLookupManager
    {
        /// <summary>
        /// Entries are keyed by report name and key array. Lookup compares arrays by content, so a
        /// fresh array equal to a stored one still finds the record.
        /// </summary>
        private static ELMEVEX.Collections.DoubleDictionary<string, int[], ReportSelectItem> s_cache =
            new ELMEVEX.Collections.DoubleDictionary<string, int[], ReportSelectItem>();

        public static void Set(string viewName, int[] key, ReportSelectItem record)
        {
            s_cache.Set(viewName, key, record);
        }

        public static void Remove(string viewName, int[] key)
        {
            s_cache.Remove(viewName, key);
        }

        public static ReportSelectItem Lookup(string viewName, int[] key)
        {
            // This is a linear scan over every entry using SequenceEqual. For example, a key {5}
            // matches an entry stored with a different array that also holds {5}.
            return s_cache.FirstOrDefault(x => x.Key.Item1 == viewName && CollectionHelper.SequenceEqual(key, x.Key.Item2)).Value;
        }
    }
}
