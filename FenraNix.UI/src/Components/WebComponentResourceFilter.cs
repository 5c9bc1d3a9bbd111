/*
 * Pairs a list of resource URIs with one delegate that turns a resource request into a response.
 */
using System;
using System.Collections.Generic;

namespace FenraNix.UI.Components
{
    public class WebComponentResourceFilter
    {
        public IList<string> Uris { get; } = new List<string>();
        public Func<WebComponentResourceRequest, WebComponentResourceResponse> ResourceProvider { get; }

        public WebComponentResourceFilter(string uri, Func<WebComponentResourceRequest, WebComponentResourceResponse> resourceProvider)
        {
            // The constructor requires a non-empty URI and a provider, and seeds Uris with that
            // single URI. More URIs can be added later because the list is mutable.
            if (String.IsNullOrEmpty(uri))
                throw new ArgumentException("Value cannot be null or empty.", nameof(uri));
            if (resourceProvider == null)
                throw new ArgumentNullException(nameof(resourceProvider));

            Uris.Add(uri);
            ResourceProvider = resourceProvider;
        }
    }
}
