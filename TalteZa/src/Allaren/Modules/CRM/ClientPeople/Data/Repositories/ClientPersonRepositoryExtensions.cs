using System.Collections.Generic;
using Allaren.Modules.CRM.ClientPeople.Data.Models;

namespace Allaren.Modules.CRM.ClientPeople.Data.Repositories
{
    /// <summary>
    /// The list of a client's people in the form the Allaren half asks for it (<see cref="ClientPeopleListArgs"/>), read by the repository.
    /// </summary>
    public static class ClientPersonRepositoryExtensions
    {
        public static IList<TalteZa.Models.CRM.ClientPersonListItemModel> GetList(this IClientPersonRepository repository, ClientPeopleListArgs args)
        {
            var filter = new TalteZa.Models.CRM.ClientPeopleListFilter { ActiveOnly = (args.Filter as ClientPeopleListFilter)?.ActiveOnly ?? true };
            return repository.GetClientPersonList(args.ClientId, filter);
        }
    }
}
