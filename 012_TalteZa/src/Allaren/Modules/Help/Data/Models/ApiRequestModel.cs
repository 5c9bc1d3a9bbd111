using System;

namespace Allaren.Modules.Help.Data.Models
{
    /// <summary>
    /// One request to the API, as the platform's transport measured it (ApiStatisticsManager keeps the recent ones).
    /// </summary>
    public class ApiRequestModel
    {
        public DateTime Date { get; set; }

        /// <summary>The address's path (/json/reply/...).</summary>
        public string Address { get; set; }

        public bool Failed { get; set; }

        /// <summary>From sending the request to the response's headers.</summary>
        public TimeSpan RequestDuration { get; set; }

        /// <summary>Reading the response.</summary>
        public TimeSpan ResponseDuration { get; set; }

        public TimeSpan Duration { get; set; }

        public ApiExceptionModel Exception { get; set; }
    }
}
