/*
 * Filters production order positions by nullable status flags, a date type, series names and order
 * ids. The date range defaults to month precision and is serialized as "DateRangeString" through a
 * converter.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Allaren.API.DTO;
using Allaren.API.DTO.Bazowe;
using Allaren.Data.Filters;
using Allaren.Links;
using Allaren.UI;
using FenraNix.UI;
using Allaren.Utils;

namespace Allaren.Modules.Production.OrderPositions.Data.Models
{
    public class ProductionOrderPositionsFilter : ListFilter
    {
        /// <summary>
        /// Has no setter, so it is always true.
        /// </summary>
        public bool IsActive { get; } = true;
        public bool? Cancelled { get; set; }
        public bool? InRealization { get; set; }
        public bool? OnlyL { get; set; }
        public bool? Executed { get; set; }
        public bool? Suspended { get; set; }
        public bool? Preplanned { get; set; }
        
        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }
        
        public ZlecenieDataTyp? DateType { get; set; }
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them without creating one
        /// first.
        /// </summary>
        public IList<string> Series { get; set; } = new List<string>();
        public IList<int> OrdersIds { get; set; } = new List<int>();
        
        public ProductionOrderPositionsFilter()
        {
            DateRange = new DateTimeRange(DateTimePrecision.Month);
        }
    }
}
