/*
 * Filters technologies by nullable flags, a product, a warehouse and technology groups, with the
 * group list starting empty. IsActive is fixed at false and is separate from the settable Active.
 */
using System.Collections.Generic;
using Allaren.API.DTO;
using Allaren.Data.Filters;

namespace Allaren.Modules.Production.Technologies.Data.Models
{
    public class TechnologyFilter : ListFilter
    {
        public bool IsActive => false;
        public bool? Default { get; set; } 
        public bool? Accepted { get; set; }
        public int? ProductId { get; set; }
        public IList<int> TechnologyGroup { get; set; } = new List<int>();
        public bool? Active { get; set; }
        public int? WarehouseId { get; set; }
        public bool? Disposition { get; set; }
    }
}
