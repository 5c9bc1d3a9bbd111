using System.Collections.Generic;
using System.Threading.Tasks;
using TalteZa.Entities;

namespace Allaren.Modules.ApplicationShortcuts.Data.Repositories
{
    /// <summary>
    /// The user's application shortcuts (and pages, the shortcuts shown as pages of the main window).
    /// </summary>
    public interface IApplicationShortcutRepository
    {
        /// <summary>The shortcuts; the pages too when <paramref name="includePages"/>.</summary>
        Task<IList<ApplicationShortcutListItemModel>> List(bool includePages);

        Task<ApplicationShortcut> Get(int id);

        Task Delete(int id);
    }
}
