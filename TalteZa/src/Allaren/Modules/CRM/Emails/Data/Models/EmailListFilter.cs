/*
 * Filter for e-mail lists: the constructor starts the date range at week precision, and DateRange
 * is written to JSON under the name DateRangeString.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using FenraNix.UI;
using Allaren.Data.Filters;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Emails.Data.Models
{
    public class EmailListFilter : ListFilter
    {
        public bool IsActive => false;
        public bool InRealization { get; set; } = true;
        public bool Executed { get; set; }
        public bool Canceled { get; set; }
        public IList<int> EmailAccounts { get; set; }

        /// <summary>
        /// EmailTypes and EmailAddress are left out of JSON, so they are lost in a serialize and
        /// deserialize round trip.
        /// </summary>
        [JsonIgnore]
        public EMailType[] EmailTypes { get; set; }

        [JsonIgnore]
        public string EmailAddress { get; set; }

        [JsonConverter(typeof(DateTimeRangeConverter))]
        [JsonProperty("DateRangeString")]
        public override DateTimeRange? DateRange { get; set; }

        public EmailListFilter()
        {
            this.DateRange = new DateTimeRange(DateTimePrecision.Week);
        }
    }
}
