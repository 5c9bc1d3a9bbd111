/*
 * Class attribute with a refresh interval and a refresh member name; they default to 0 and null.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UIAutoRefreshAttribute : Attribute
    {
        public int Interval { get; set; }
        public string OnRefresh { get; set; }
    }
}
