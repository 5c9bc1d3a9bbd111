/*
 * Holds a static cache of the application shortcuts flagged as pages. The async Reload fetches the
 * full shortcut list from the repository and passes it to the synchronous Reload, which keeps only
 * the page entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.ApplicationShortcuts.Data.Models;
using Allaren.Modules.ApplicationShortcuts.Data.Repositories;

namespace Allaren.Modules.ApplicationShortcuts.Logic
{
    public static class UserPagesManager
    {
        #region Static

        public static async Task Reload()
        {
            var repo = VendoUnitOfWork.Instance.GetRepository<IApplicationShortcutRepository>();
            var items = await repo.List(true);
            Reload(items);
        }
        /// <summary>
        /// Replaces the cached list as a whole, so collections already returned by Pages keep the
        /// old entries.
        /// </summary>
        public static void Reload(IList<ApplicationShortcutListItemModel> items) => s_pages = items.Where(x => x.IsPage).ToList();

        #endregion
        #region Propertis

        /// <summary>
        /// Builds a new read-only wrapper on each access and falls back to an empty list if the
        /// cache is null.
        /// </summary>
        public static IReadOnlyCollection<ApplicationShortcutListItemModel> Pages => new ReadOnlyCollection<ApplicationShortcutListItemModel>(s_pages ?? new List<ApplicationShortcutListItemModel>());

        #endregion

        #region Fields

        private static IList<ApplicationShortcutListItemModel> s_pages = new List<ApplicationShortcutListItemModel>();

        #endregion
    }
}
