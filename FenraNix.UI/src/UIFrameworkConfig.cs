/*
 * Holds one process-wide settable flag, which starts as false until something assigns it.
 */
using System.ComponentModel;

namespace FenraNix.UI
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UIFrameworkConfig
    {
        public static bool ListAttributeShowMenuDefault { get; set; }
    }
}
