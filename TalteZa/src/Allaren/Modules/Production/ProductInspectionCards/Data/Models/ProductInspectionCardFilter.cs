/*
 * Filters inspection cards by nullable status flags, card and technology types, a state, series,
 * several id lists, a date type and sorting. The constructor fills the id lists and sets
 * in-realization and not-closed. It also sets date type UtworzeniaKKW and a month-precision range
 * serialized as "DateRangeString".
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Zalledor.Logic.Controllers.Translations;
using Newtonsoft.Json;
using Allaren.API.DTO;
using Allaren.API.DTO.Bazowe;
using Allaren.API.DTO.Produkcja;
using Allaren.Controls;
using Allaren.Data.Filters;
using Allaren.Links;
using Allaren.UI;
using FenraNix.UI;
using Allaren.Utils;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Models
{
    public class ProductInspectionCardFilter : ListFilter
    {
        /// <summary>
        /// Has no setter, so it is always true.
        /// </summary>
        public bool IsActive => true;
        public bool? Executed { get; set; }
        public bool? Cancelled { get; set; }
        public bool? InRealization { get; set; }
        public bool? Suspended { get; set; }
        public KKWRodzaj? ProductionInscpectionCardType { get; set; }
        public TechnologiaRodzaj? TechnologyType { get; set; }
        /// <summary>
        /// Not nullable, so it always holds a value, which is the enum's default unless set.
        /// </summary>
        public KKWStatus State { get; set; }

        /// <summary>
        /// Read and written through ObjectToCollectionConverter. The constructor leaves it null,
        /// unlike the id lists, so code must check for null before adding to it.
        /// </summary>
        [JsonConverter(typeof(ObjectToCollectionConverter))]
        public IList<string> Series { get; set; }
        
        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }
        
        public IList<int> WarehouseIds { get; set; }
        public KKWDataTyp DateType { get; set; }
        public IList<int> TechnologyGroupIds { get; set; }
        public KKWZapytanieSortowanieDTO Sorting { get; set; }
        public IList<int> OrderIds { get; set; }
        public IList<int> OrderPositionIds { get; set; }
        public bool? Disposition { get; set; }
        public bool? Closed { get; set; }

        /// <summary>
        /// Closed is set to false rather than left null, so a new filter starts with that flag set.
        /// </summary>
        public ProductInspectionCardFilter()
        {
            TechnologyGroupIds = new List<int>();
            WarehouseIds = new List<int>();
            OrderIds = new List<int>();
            OrderPositionIds = new List<int>();
            InRealization = true;
            Closed = false;
            DateType = KKWDataTyp.UtworzeniaKKW;
            DateRange = new DateTimeRange(DateTimePrecision.Month);
        }
    }
}
