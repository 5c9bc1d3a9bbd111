/*
 * Adapts the synchronous shortcut repository of the TalteZa unit-of-work singleton to the async
 * interface by running each call on the thread pool through Task.Run; Shortcuts is read anew on
 * every call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace Allaren.Modules.ApplicationShortcuts.Data.Repositories
{
    /// <summary>
    /// The shortcuts through the application-shortcut repository of TalteZa.Data.UnitOfWork (the API's shortcut list).
    /// </summary>
    [RepositoryExport(true)]
    public class ApplicationShortcutRepository : IApplicationShortcutRepository
    {
        private static TalteZa.Data.Repositories.IApplicationShortcutRepository Shortcuts => TalteZa.Data.UnitOfWork.Instance.ApplicationShortcutRepository;

        public Task<IList<ApplicationShortcutListItemModel>> List(bool includePages)
        {
            return Task.Run(() =>
            {
                var items = Shortcuts.List();
                // With includePages false, items that have IsPage set are filtered into a new
                // list; with true, the list from Shortcuts is returned as it came.
                return includePages ? items : (IList<ApplicationShortcutListItemModel>)items.Where(x => !x.IsPage).ToList();
            });
        }

        public Task<ApplicationShortcut> Get(int id)
        {
            return Task.Run(() => Shortcuts.Get(id));
        }

        public Task Delete(int id)
        {
            return Task.Run(() => Shortcuts.Delete(new ApplicationShortcut { Id = id }));
        }
    }
}
