/*
 * Serializable filter for document lists, covering open and closed documents, kind, client,
 * payment, attendant, series, warehouses, trader and date range.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using FenraNix.UI;
using Allaren.Data.Filters;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Common.Documents.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Documents.Data.Models
{
    public class DocumentListFilter : ListFilter
    {
        public bool Opened { get; set; } = true;
        public bool Closed { get; set; } = true;

        public int? DocumentKind { get; set; }

        /// <summary>
        /// Typed view over DocumentKind that shares its storage. The cast does not check the value,
        /// so an int with no matching member gives an unnamed enum value, and null passes through
        /// in both directions.
        /// </summary>
        public EDocumentKind? EDocumentKind
        {
            get => (EDocumentKind?)this.DocumentKind;
            set => this.DocumentKind = (int?)value;
        }

        public int? ClientId { get; set; }

        public int? PaymentFormId { get; set; }
        public ePaymentStatus? PaymentStatus { get; set; }
        public int? EmployeeAttendantId { get; set; }

        /// <summary>
        /// Series and WarehousesIds start as empty lists, so callers can add to them without a null
        /// check.
        /// </summary>
        [JsonConverter(typeof(ObjectToCollectionConverter))]
        public IList<string> Series { get; set; } = new List<string>();
        public IList<int> WarehousesIds { get; set; } = new List<int>();
        public int? TraderId { get; set; }

        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }


        public DocumentListFilter()
        {
            this.Initialize();
        }

        private void Initialize()
        {

        }
    }
}
