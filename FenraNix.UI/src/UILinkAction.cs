/*
 * Command result holding a link object of any type; a null link throws at construction.
 */
using System;

namespace FenraNix.UI
{
    public class UILinkAction : IUICommandResult
    {
        public object Link { get; }

        public UILinkAction(object link)
        {
            Link = link ?? throw new ArgumentNullException(nameof(link));
        }
    }
}
