/*
 * Marks a property for search. It names a progress property annotated as double and a target
 * property, both one-way related properties, and no constructor sets either.
 */
using System;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UISearchAttribute : UIDataTypeAttribute
    {
        #region Properties

        [RelatedProperty(typeof(double), IsOneWay = true)]
        public string ProgressProperty { get; set; }
        [RelatedProperty(IsOneWay = true)]
        public string TargetProperty { get; set; }

        #endregion
        #region Constructors

        public UISearchAttribute() { }

        #endregion
    }
}
