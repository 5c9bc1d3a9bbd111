/*
 * Declares the attribute for a property shown as sections, naming the item members used for id,
 * view and display text. The constructors set ViewMember and then DisplayMember; IdMember can only
 * be set by name.
 */
using System;

namespace FenraNix.UI.Annotations
{
    /// <exclude />
    [AttributeUsage(AttributeTargets.Property)]
    public class UISectionsAttribute : UIDataTypeAttribute
    {
        public string IdMember { get; set; }
        public string ViewMember { get; set; }
        public string DisplayMember { get; set; }

        /// <exclude />
        public UISectionsAttribute() { }
        /// <exclude />
        public UISectionsAttribute(string viewMember)
        {
            ViewMember = viewMember;
        }
        /// <exclude />
        public UISectionsAttribute(string viewMember, string displayMember)
        {
            ViewMember = viewMember;
            DisplayMember = displayMember;
        }
    }
}
