using System;

namespace Allaren.API
{
    /// <summary>
    /// Błąd połączenia z API lub wywołania API, z przyczyną w Status.
    /// </summary>
    public class VendoApiException : Exception
    {
        public VendoApiException(VendoApiExceptionStatus status, string message) : base(message)
        {
            Status = status;
        }

        public VendoApiExceptionStatus Status { get; }
    }
}
