/*
 * A list filter for cash registers, optionally limited to one registry. Its date range defaults to
 * week precision and is written to JSON as "DateRangeString" through a converter.
 */
using Newtonsoft.Json;
using Allaren.Data.Filters;
using Allaren.Links;
using Allaren.UI;
using FenraNix.UI;
using Allaren.Utils;

namespace Allaren.Modules.CashRegisters.Data.Models
{
    public class CashRegisterListsFilter : ListFilter
    {
        public int? RegistryId { get; set; }
        
        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }
        
        public CashRegisterListsFilter()
        {
            DateRange = new DateTimeRange(DateTimePrecision.Week);
        }
    }
}
