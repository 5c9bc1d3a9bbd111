using Newtonsoft.Json.Linq;

namespace Allaren.API
{
    /// <summary>
    /// Żądanie wysyłane do API: kontekst, poświadczenia, identyfikator żądania i model (DTO) metody.
    /// </summary>
    public class ApiRequest
    {
        public string Kontekst { get; set; }
        public string ApiKey { get; set; }
        public string ApiLogin { get; set; }
        public string ApiPassword { get; set; }
        public string UserLogin { get; set; }
        public string UserPassword { get; set; }
        public string Token { get; set; }
        public string RequestId { get; set; }
        public JToken Model { get; set; }
    }
}
