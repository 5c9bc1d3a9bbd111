using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.Help.Data.Models
{
    /// <summary>
    /// One request to the API, as the platform's transport measured it (ApiStatisticsManager keeps the recent ones).
    /// </summary>
    public class ApiRequestModel
    {
        [DisplayName("Czas")]
        [UIListColumn(0)]
        public DateTime Date { get; set; }

        /// <summary>The address's path (/json/reply/...).</summary>
        [DisplayName("Adres")]
        [UIListColumn(1)]
        public string Address { get; set; }

        public bool Failed { get; set; }

        /// <summary>From sending the request to the response's headers.</summary>
        public TimeSpan RequestDuration { get; set; }

        /// <summary>Reading the response.</summary>
        public TimeSpan ResponseDuration { get; set; }

        [DisplayName("Czas trwania")]
        [UIListColumn(2)]
        public TimeSpan Duration { get; set; }

        public ApiExceptionModel Exception { get; set; }
    }
}
