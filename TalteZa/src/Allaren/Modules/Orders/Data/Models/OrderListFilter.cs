/*
 * Holds the choices of the order list filter and is serialized with Newtonsoft.Json. The date
 * range is stored under the JSON name DateRangeString through a range converter. A new filter
 * selects orders in realization over a day-precision date range.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using FenraNix.UI;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Data.Filters;
using Allaren.Utils;
using Allaren.Modules.Common.Orders.UI.ViewModels;

namespace Allaren.Modules.Orders.Data.Models
{
    public class OrderListFilter : ListFilter
    {
        /// <summary>
        /// This tells whether the realization-state flags differ from their defaults. With the
        /// defaults (InRealization true, the others null) it is false. It becomes true once
        /// InRealization is set to false or null, or once any other flag is set to true.
        /// </summary>
        public bool IsActive
        {
            get => Executed == true || Cancelled == true || InRealization != true || Suspended == true;
        }

        public bool? InRealization { get; set; } = true;
        public bool? Executed { get; set; }
        public bool? Cancelled { get; set; }
        public bool? Suspended { get; set; }
        public int? ClientId { get; set; }
        public int? SupervisorId { get; set; }
        public IList<int> KindsIds { get; set; }
        public EOrderType? EOrderType { get; set; }
        public int? EmployeeAttendant { get; set; }
        public OrderDateType? DateType { get; set; }
        public IList<int> StatusesIds { get; set; }
        public OrdersGroupByColumns? GroupByColumn { get; set; }

        /// <summary>
        /// Series starts as an empty list rather than null.
        /// </summary>
        [JsonConverter(typeof(ObjectToCollectionConverter))]
        public IList<string> Series { get; set; } = new List<string>();

        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }

        public OrderListFilter()
        {
            // This replaces the null range with a day-precision range built with offset -1.
            this.DateRange = new DateTimeRange(DateTimePrecision.Day, offset: -1);
        }
    }
}
