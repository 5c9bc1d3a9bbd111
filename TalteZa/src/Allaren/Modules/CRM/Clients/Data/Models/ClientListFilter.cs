/*
 * Client list filter whose nullable flags add an unset state beside true and false.
 * Client2ByClient1 defaults to true but is skipped by both JSON and data-contract serialization.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Allaren.Data.Filters;

namespace Allaren.Modules.CRM.Clients.Data.Models
{
    public class ClientListFilter : ListFilter
    {
        public int? Group { get; set; }
        public int? EmployeeAttendant { get; set; }
        public bool Potential { get; set; }
        public bool? HasLiabilities { get; set; }
        public bool? HasExpiredLiabilities { get; set; }

        [JsonIgnore]
        [IgnoreDataMember]
        public bool Client2ByClient1 { get; set; } = true;
    }
}
