/*
 * Pairs parsed markup with the platform used to resolve icons and colors, and collects the
 * stylesheet URLs that icon tags add during conversion.
 */
using System.Collections.Generic;

namespace FenraNix.UI.Utils
{
    internal class MarkupDocument
    {
        public UIPlatform Platform { get; }
        public Markup Content { get; }

        public IList<string> CustomStyleUrls { get; } = new List<string>();

        public MarkupDocument(UIPlatform platform, Markup content)
        {
            Platform = platform;
            Content = content;
        }
    }
}
