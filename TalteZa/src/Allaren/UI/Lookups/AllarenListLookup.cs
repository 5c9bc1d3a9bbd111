using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI.Components;
using Allaren.UI.ViewModels;

namespace Allaren.UI.Lookups
{
    /// <summary>
    /// A lookup whose records are chosen from a list view model (the clients list of a document, ...): the list is
    /// created when it is needed; a key is shown by the list's item of that id.
    /// </summary>
    public class AllarenListLookup : IItemLookup
    {
        private readonly Func<Task<ListVM>> m_listFactory;
        private ListVM m_list;

        public AllarenListLookup(Func<Task<ListVM>> listFactory)
        {
            m_listFactory = listFactory ?? throw new ArgumentNullException(nameof(listFactory));
        }

        /// <summary>The list to choose a record from (created once).</summary>
        public async Task<ListVM> GetList()
        {
            return m_list ?? (m_list = await m_listFactory());
        }

        public IList<object> Lookup(IList<object> keys)
        {
            if (keys == null || keys.Count == 0)
                return new List<object>();

            var list = Task.Run(GetList).GetAwaiter().GetResult();
            var items = (list?.Items as IEnumerable)?.OfType<ListItemVM>() ?? Enumerable.Empty<ListItemVM>();
            return items.Where(x => keys.Contains(x.Id)).Cast<object>().ToList();
        }
    }
}
