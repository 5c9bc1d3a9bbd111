using Allaren.Modules.CRM.Clients.Data.Models;

namespace Allaren.Modules.CRM.Clients.Data.Repositories
{
    /// <summary>
    /// Arguments of the list of clients: the search text, the filter, the context condition and the properties to read.
    /// </summary>
    public class ClientListArgs : ListArgs
    {
        public ClientListCondition Condition { get; set; }

        public ClientListArgs(string searchFilter, ClientListFilter filter, ClientListCondition condition, string[] selectedProperties)
            : base(searchFilter, filter, selectedProperties)
        {
            Condition = condition;
        }
    }
}
