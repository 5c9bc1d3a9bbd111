/*
 * Names a template type for a class, interface or struct, given either as a Type or as a type
 * name.
 */
using System;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class UIDesignTemplateAttribute : Attribute
    {
        public Type TemplateType { get; }

        /// <summary>
        /// Type.GetType returns null when the name cannot be resolved, so TemplateType can be null.
        /// </summary>
        public UIDesignTemplateAttribute(string templateTypeName) : this(Type.GetType(templateTypeName)) { }
        public UIDesignTemplateAttribute(Type templateType)
        {
            TemplateType = templateType;
        }
    }
}
