/*
 * Filters operations by id lists, an operation type and nullable status flags. The defaults set
 * in-realization and disposition, operation type Wszystkie, data type UtworzeniaKKW and a
 * month-precision date range.
 */
using System.Collections.Generic;
using Allaren.API.DTO;
using Allaren.API.DTO.Bazowe;
using Allaren.API.DTO.Produkcja;
using Allaren.Data.Filters;
using Allaren.Links;
using Allaren.UI;
using FenraNix.UI;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Models
{
    public class PICOperationFilter : ListFilter
    {
        /// <summary>
        /// Has no setter or initializer, so it is always null.
        /// </summary>
        public bool? IsActive { get; }
        public bool? InRealization { get; set; } = true;
        public IList<int> TechnologyGroupId { get; set; } = new List<int>();
        public IList<int> WarehouseId { get; set; } = new List<int>();
        public IList<int> OrderId { get; set; } = new List<int>();
        public IList<int> TechOperationId { get; set; } = new List<int>();
        public KKWNodType? OperationType { get; set; } = KKWNodType.Wszystkie;
        public bool? Executed { get; set; }
        public bool? Cancelled { get; set; }
        public bool? Suspended { get; set; }
        public bool? Started { get; set; }
        public bool? Finished { get; set; }
        public bool? Closed { get; set; }
        public bool? Disposition { get; set; }
        /// <summary>
        /// Because of new, these are separate from any same-named ListFilter members, so code that
        /// holds the filter as a ListFilter does not reach them.
        /// </summary>
        public new KKWDataTyp DataType { get; set; }
        public new KKWOperacjaZapytanieSortowanieDTO OrderBy { get; set; }
        
        public PICOperationFilter()
        {
            Disposition = true;
            InRealization = true;
            DataType = KKWDataTyp.UtworzeniaKKW;
            // DateRange is not overridden here, so none of the JSON converter attributes used by
            // the sibling filters apply to it.
            DateRange = new DateTimeRange(DateTimePrecision.Month);
        }
    }
}
