/*
 * Repeatable property attribute that maps one editor member to one model member, optionally
 * one-way; the editor member must not be null or whitespace.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;
    using ELMEVEX.Utils;

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UIEditorBindingAttribute : Attribute
    {
        public UIEditorBindingAttribute(string editorMember, string modelMember)
        {
            Guard.ArgumentNotNullOrWhiteSpace(editorMember, nameof(editorMember));

            EditorMember = editorMember;
            ModelMember = modelMember;
        }

        /// <summary>
        /// Adding EditorMember to TypeId gives bindings for different editor members different ids,
        /// so collections keyed by TypeId keep one per editor member.
        /// </summary>
        public override object TypeId => typeof(UIEditorBindingAttribute).FullName + "|" + EditorMember;

        public string EditorMember { get; }

        public string ModelMember { get; }

        public bool OneWayBinding { get; set; }
    }
}
