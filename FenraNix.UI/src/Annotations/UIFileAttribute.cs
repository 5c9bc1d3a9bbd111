/*
 * Marks a property as a file value with an extensions string and a maximum file length. When not
 * set, these stay null and zero.
 */
using System;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIFileAttribute : UIDataTypeAttribute
    {
        #region Properties

        public string Extensions { get; set; }
        public int MaximumFileLength { get; set; }

        #endregion
        #region Constructors

        public UIFileAttribute() { }

        #endregion
    }
}
