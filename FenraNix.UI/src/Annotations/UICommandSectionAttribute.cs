/*
 * Tags a method or property with a command section. The section is fixed by the constructor
 * because Section has no setter.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UICommandSectionAttribute : UIAttribute
    {
        #region Properties

        public UICommandSection Section { get; }

        #endregion
        #region Constructors

        public UICommandSectionAttribute(UICommandSection section)
        {
            Section = section;
        }

        #endregion
    }
}
