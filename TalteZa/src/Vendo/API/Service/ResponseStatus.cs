/*
 * Error code and message of a failed API response.
 */
namespace Vendo.API.Service
{
    public class ResponseStatus
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
    }
}
