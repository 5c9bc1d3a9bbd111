/*
 * Order defaults to the caller's line number, so members sort by declaration position unless an
 * explicit value is passed.
 */
using System.Runtime.CompilerServices;

namespace FenraNix.UI.Annotations
{
    public class UIOrderAttribute : UIAttribute
    {
        public int Order { get; set; }

        public UIOrderAttribute([CallerLineNumber] int order = -1)
        {
            Order = order;
        }
    }
}
