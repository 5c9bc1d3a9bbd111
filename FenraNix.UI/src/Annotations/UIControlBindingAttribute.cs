/*
 * A repeatable property attribute that binds one member of the editor control to one model member,
 * optionally one way.
 */
using System;
using FenraNix.UI.Design;
using FenraNix.Utils;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UIControlBindingAttribute : UIAttribute
    {
        #region Properties

        /// <summary>
        /// The TypeId includes EditorMember, so several bindings on one property count as distinct
        /// attributes. Two bindings with the same editor member share a TypeId.
        /// </summary>
        public override object TypeId => typeof(UIControlBindingAttribute).FullName + "|" + EditorMember;

        public string EditorMember { get; }
        public string ModelMember { get; }

        public bool OneWayBinding { get; set; }

        #endregion
        #region Constructors

        public UIControlBindingAttribute(string editorMember, string modelMember)
        {
            EditorMember = editorMember;
            ModelMember = modelMember;
        }

        #endregion
    }
}
