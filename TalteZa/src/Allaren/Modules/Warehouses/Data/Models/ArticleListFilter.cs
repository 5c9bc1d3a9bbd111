/*
 * Filters articles by two optional groups, a kind and a warehouse. ShowZeroStates starts true
 * unless a caller clears it.
 */
using Zalledor.Logic.Controllers.Translations;
using Allaren.API.DTO;
using Allaren.API.DTO.Bazowe;
using Allaren.API.DTO.Handel;
using Allaren.Data.Filters;
using Allaren.Links;
using Allaren.UI;
using FenraNix.UI;

namespace Allaren.Modules.Warehouses.Data.Models
{
    public class ArticleListFilter : ListFilter
    {
        public int? Group1 { get; set; }
        public int? Group2 { get; set; }
        public int? Kind { get; set; }
        public int? WarehouseId { get; set; }
        public bool ShowZeroStates { get; set; } = true;
    }
}
