using System;

namespace Allaren.Modules.Help.Data.Models
{
    /// <summary>
    /// The error of a failed API request (kept when the central setting SaveApiErrorDetails is on).
    /// </summary>
    public class ApiExceptionModel
    {
        public DateTime Date { get; set; }

        public Exception Exception { get; set; }
    }
}
