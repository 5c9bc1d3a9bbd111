using System.Collections.Generic;
using Allaren.Modules.CRM.Clients.Data.Models;

namespace Allaren.Modules.CRM.Clients.Data.Repositories
{
    /// <summary>
    /// The list of clients in the form the Allaren half asks for it (<see cref="ClientListArgs"/>), read by the client repository.
    /// </summary>
    public static class ClientRepositoryExtensions
    {
        public static IList<TalteZa.Models.CRM.ClientListItemModel> GetList(this IClientRepository repository, ClientListArgs args)
        {
            var filter = args.Filter is Models.ClientListFilter f
                ? new TalteZa.Models.CRM.ClientListFilter { Group = f.Group, EmployeeAttendant = f.EmployeeAttendant, Potential = f.Potential }
                : null;
            return repository.GetClientList(args.SearchFilter, filter, args.Condition);
        }
    }
}
