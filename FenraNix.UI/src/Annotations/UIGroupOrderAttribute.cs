/*
 * Obsolete class attribute that lists group names in order. Each name is normalized with
 * UIGroupAttribute.CorrectGroupName, so empty names become null entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenraNix.UI.Annotations
{
    [Obsolete("Please use groups with attributes instead.", false)]
    [AttributeUsage(AttributeTargets.Class)]
    public class UIGroupOrderAttribute : UIAttribute
    {
        public string[] Groups { get; }

        /// <summary>
        /// Select throws ArgumentNullException if the array itself is null.
        /// </summary>
        public UIGroupOrderAttribute(params string[] groups) => Groups = groups.Select(UIGroupAttribute.CorrectGroupName).ToArray();
        public UIGroupOrderAttribute(IEnumerable<string> groups) => Groups = groups.Select(UIGroupAttribute.CorrectGroupName).ToArray();
    }
}
