/*
 * One parsed markup node: the tag's attributes, plus a composite format string in which each child
 * node appears as a placeholder {n} indexing into Arguments.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Utils
{
    internal class Markup
    {
        public IList<(string Name, string? Value)> Attributes { get; }
        public string Format { get; }
        public IList<object> Arguments { get; }

        public Markup(IList<(string Name, string? Value)> attributes, string format, IList<object> arguments)
        {
            Attributes = attributes;
            Format = format;
            Arguments = arguments;
        }
    }
}
