/*
 * Attribute for classes, interfaces and structs that records a template type, fixed after
 * construction.
 */
namespace ELMEVEX.UI.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
    public class UIDesignTemplateAttribute : Attribute
    {
        /// <summary>
        /// The name is resolved with Type.GetType, which returns null for a name it cannot find, so
        /// TemplateType can be null.
        /// </summary>
        public UIDesignTemplateAttribute(string templateTypeName)
            : this(Type.GetType(templateTypeName))
        {
        }

        public UIDesignTemplateAttribute(Type templateType)
        {
            TemplateType = templateType;
        }

        public Type TemplateType { get; }
    }
}
