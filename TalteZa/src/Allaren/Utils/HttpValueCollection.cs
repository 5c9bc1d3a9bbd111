using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Allaren.Utils
{
    /// <summary>
    /// The parameters of a query string ("?a=1&amp;b=2"), in their order; a name may stand more than once.
    /// </summary>
    public class HttpValueCollection : Collection<HttpValue>
    {
        public HttpValueCollection(string query, bool urlEncoded = true)
        {
            if (string.IsNullOrEmpty(query))
                return;

            if (query[0] == '?')
                query = query.Substring(1);

            foreach (var pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = index < 0 ? pair : pair.Substring(0, index);
                var value = index < 0 ? null : pair.Substring(index + 1);
                Add(new HttpValue(urlEncoded ? Decode(key) : key, urlEncoded ? Decode(value) : value));
            }
        }

        /// <summary>The values of the parameters named <paramref name="key"/> (none when it does not stand).</summary>
        public IEnumerable<string> GetValues(string key) => this.Where(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Select(x => x.Value);

        public bool ContainsKey(string key) => GetValues(key).Any();

        /// <summary>Removes every parameter named <paramref name="key"/>.</summary>
        public void Remove(string key)
        {
            foreach (var item in this.Where(x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).ToList())
                Remove(item);
        }

        public void Add(string key, string value) => Add(new HttpValue(key, value));

        /// <summary>The query string ("a=1&amp;b=2"), its names and values escaped when <paramref name="urlEncoded"/>.</summary>
        public string ToString(bool urlEncoded) => string.Join("&", this.Select(x =>
            (urlEncoded ? Uri.EscapeDataString(x.Key ?? "") : x.Key) + (x.Value == null ? "" : "=" + (urlEncoded ? Uri.EscapeDataString(x.Value) : x.Value))));

        private static string Decode(string text) => text == null ? null : Uri.UnescapeDataString(text.Replace('+', ' '));
    }
}
