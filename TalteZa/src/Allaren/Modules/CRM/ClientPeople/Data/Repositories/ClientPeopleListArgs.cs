using Allaren.Modules.CRM.ClientPeople.Data.Models;

namespace Allaren.Modules.CRM.ClientPeople.Data.Repositories
{
    /// <summary>
    /// Arguments of the list of a client's people: the client, the search text, the filter and the properties to read.
    /// </summary>
    public class ClientPeopleListArgs : Clients.Data.Repositories.ListArgs
    {
        public int ClientId { get; set; }

        public ClientPeopleListArgs(int clientId, string searchFilter, ClientPeopleListFilter filter, string[] selectedProperties)
            : base(searchFilter, filter, selectedProperties)
        {
            ClientId = clientId;
        }
    }
}
