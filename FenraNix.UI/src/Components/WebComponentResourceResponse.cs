/*
 * Describes a resource reply: status code, body stream, reason phrase and a headers string.
 * Constructors default the status and reason.
 */
using System.IO;

namespace FenraNix.UI.Components
{
    public class WebComponentResourceResponse
    {
        public int StatusCode { get; set; }
        public Stream Content { get; set; }
        public string ReasonPhrase { get; set; }
        public string Headers { get; set; }

        /// <summary>
        /// Shorthand for status 200.
        /// </summary>
        public WebComponentResourceResponse(Stream content)
            : this(content, 200)
        { }
        public WebComponentResourceResponse(Stream content, int statusCode)
        {
            Content = content;
            StatusCode = statusCode;
            // The reason phrase defaults to the code as text, so 404 gives "404". Headers stays
            // null.
            ReasonPhrase = statusCode.ToString();
        }
        public WebComponentResourceResponse(Stream content, int statusCode, string reasonPhrase, string headers)
        {
            Content = content;
            StatusCode = statusCode;
            ReasonPhrase = reasonPhrase;
            Headers = headers;
        }
    }
}
