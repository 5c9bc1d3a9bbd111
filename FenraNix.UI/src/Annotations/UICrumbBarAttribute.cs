/*
 * Marks a property for crumb bar display and records the names of the display and link members.
 * The constructors only copy these names, and a name not given stays null.
 */
using System;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UICrumbBarAttribute : UIDataTypeAttribute
    {
        #region Properties

        public string DisplayMember { get; set; }
        public string LinkMember { get; set; }

        #endregion
        #region Constructors

        public UICrumbBarAttribute() { }
        public UICrumbBarAttribute(string displayMember)
        {
            this.DisplayMember = displayMember;
        }
        public UICrumbBarAttribute(string displayMember, string linkMember)
        {
            this.DisplayMember = displayMember;
            this.LinkMember = linkMember;
        }

        #endregion
    }
}
