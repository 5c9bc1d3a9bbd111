/*
 * Repository of application shortcuts with a list-item query and a lookup of one shortcut by its
 * address string.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Models.ApplicationShortcuts;

namespace TalteZa.Data.Repositories
{
    public interface IApplicationShortcutRepository : IRepository<ApplicationShortcut>
    {
        IList<ApplicationShortcutListItemModel> List();
        ApplicationShortcut GetByAddress(string address);
    }
}
