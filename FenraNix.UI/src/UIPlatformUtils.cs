using System;
using System.ComponentModel;
using System.Reflection;

namespace FenraNix.UI
{
    /// <summary>
    /// Tools used to integrate with the platform.
    /// </summary>
    [Obsolete("TO REMOVE")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static class UIPlatformUtils
    {
        public static Func<Type, bool> IsImageType { get; set; }
        public static Func<Assembly, string, object> GetImageFromEmbeddedResource { get; set; }
    }
}
