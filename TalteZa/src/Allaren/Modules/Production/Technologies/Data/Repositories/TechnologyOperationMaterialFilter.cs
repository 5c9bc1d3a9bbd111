/*
 * Filters operation materials by nullable operation, technology and parent ids and a proxy flag,
 * plus a MaterialType that is not nullable.
 */
using Allaren.API.DTO.Produkcja;
using Allaren.Data.Filters;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    public class TechnologyOperationMaterialFilter : ListFilter
    {
        public MaterialowkaRodzaj MaterialType { get; set; }
        public int? TechnologyOperationId { get; set; }
        public int? TechnologyId { get; set; }
        public bool? Proxy { get; set; }
        public int? ParentId { get; set; }
    }
}
