namespace Vendo.API.Service
{
    /// <summary>
    /// Treść odpowiedzi API z błędem.
    /// </summary>
    public class WebExceptionResponse
    {
        public ResponseStatus ResponseStatus { get; set; }
    }
}
