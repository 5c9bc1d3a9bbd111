/*
 * Carries a resource request's URI, method and body stream. All three are set once in the
 * constructor, without checks.
 */
using System.IO;

namespace FenraNix.UI.Components
{
    public class WebComponentResourceRequest
    {
        public string Uri { get; }
        public string Method { get; }
        public Stream Content { get; }


        public WebComponentResourceRequest(string uri, string method, Stream content)
        {
            Uri = uri;
            Method = method;
            Content = content;
        }
    }
}
