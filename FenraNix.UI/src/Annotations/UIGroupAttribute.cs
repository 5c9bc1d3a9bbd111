/*
 * Assigns a method or property to a group, or declares a group. Names pass through
 * CorrectGroupName, so both separator styles end up in one form.
 */
using System;
using FenraNix.UI.Design;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UIGroupAttribute : UIAttribute
    {
        public string GroupName { get; }

        public bool IsDefinition { get; set; }

        [RelatedProperty(typeof(string))]
        public string ActiveGroupProperty { get; set; }

        /// <summary>
        /// Without a name, the attribute is a definition with a null GroupName.
        /// </summary>
        public UIGroupAttribute()
        {
            IsDefinition = true;
        }
        /// <summary>
        /// IsDefinition stays false with this constructor.
        /// </summary>
        public UIGroupAttribute(string groupName)
        {
            GroupName = CorrectGroupName(groupName);
        }
        public UIGroupAttribute(string groupName, bool isDefinition)
        {
            GroupName = CorrectGroupName(groupName);
            IsDefinition = isDefinition;
        }

        /// <summary>
        /// Null or empty gives null. Backslashes become slashes, and all leading and trailing
        /// slashes are trimmed; for example "\Main\Sub\" becomes "Main/Sub". Inner whitespace and
        /// inner slashes are kept.
        /// </summary>
        public static string CorrectGroupName(string name) => string.IsNullOrEmpty(name) ? null : name.Replace('\\', '/').Trim('/');
    }
}
