/*
 * Client people list filter: IsActive is fixed true, and ActiveOnly defaults to true.
 */
using Allaren.Data.Filters;

namespace Allaren.Modules.CRM.ClientPeople.Data.Models
{
    public class ClientPeopleListFilter : ListFilter
    {
        public bool IsActive => true;
        public bool ActiveOnly { get; set; } = true;
    }
}
