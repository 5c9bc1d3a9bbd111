/*
 * Names another property, InstanceProperty, fixed at construction. The RelatedProperty annotation
 * on it marks that link as one-way and reversed, with the suffix ControlInstance.
 */
using System;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIControlInstanceAttribute : UIAttribute
    {
        #region Properties

        [RelatedProperty(Suffix = "ControlInstance", IsOneWay = true, IsReveresDirection = true)]
        public string InstanceProperty { get; }

        #endregion
        #region Constructors

        public UIControlInstanceAttribute(string instanceProperty)
        {
            InstanceProperty = instanceProperty;
        }

        #endregion
    }
}
