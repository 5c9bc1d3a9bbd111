/*
 * Wraps a type descriptor for model resolution. The resource type and related-members setting are
 * read once in the constructor, while method descriptors are built lazily on the first read of
 * Methods and properties are left to subclasses. Lookups by name scan in order and return the
 * first match, or null. Attribute queries pass straight through to Model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Design.Descriptors
{
    /// <summary>
    /// Describes a controller (the view model itself or a controller type) for the model resolver: its properties, methods and attributes.
    /// </summary>
    public abstract class UIControllerDescriptor
    {
        /// <summary>
        /// Built on the first read of Methods and reused afterwards. Each entry is given this
        /// descriptor as its controller.
        /// </summary>
        private UIControllerMethodCollection _methods;

        // Properties

        public ITypeDescriptor Model { get; }
        public Type ModelType => ((IMemberDescriptor)Model).Type;
        public Type DefaultResourceType { get; }
        public bool? UseRelatedMembers { get; }

        public abstract IList<UIModelPropertyDescriptor> Properties { get; }
        public UIControllerMethodCollection Methods => _methods ??= new UIControllerMethodCollection(Model.Methods.Select(x => new UIControllerMethodDescriptor(this, x, UIMemberDisplayDescriptorProvider.GetDescriptor(x))).ToList());

        // Ctor

        private protected UIControllerDescriptor(ITypeDescriptor model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
            DefaultResourceType = UIMemberDisplayDescriptorProvider.GetDescriptor(model).ResourceType;

            var ignoreRelatedAttribute = model.GetAttribute<UIRelatedMembersIgnoreAttribute>();
            // Null means the type has no UIRelatedMembersIgnoreAttribute; otherwise the value is
            // the inverse of IgnoreRelatedMembers. Method descriptors fall back to this value when
            // they carry no attribute of their own.
            UseRelatedMembers = ignoreRelatedAttribute != null ? !ignoreRelatedAttribute.IgnoreRelatedMembers : (bool?)null;
        }

        // Members

        public UIModelPropertyDescriptor GetProperty(string name)
        {
            var properties = Properties;
            // Compares names ordinally; a null or unknown name returns null.
            for (var i = 0; i < properties.Count; i++)
            {
                if (properties[i].Name == name)
                    return properties[i];
            }
            return null;
        }
        public UIModelPropertyDescriptor GetProperty(string name, Type requiredType)
        {
            var property = GetProperty(name);
            // A null requiredType skips the check. Otherwise the type must match exactly, so a
            // property typed as a derived or base type returns null.
            return property != null && (requiredType == null || requiredType == property.PropertyType) ? property : null;
        }
        public UIControllerMethodDescriptor GetMethod(string name) => Methods[name];
        public UIControllerMethodDescriptor GetMethod(string name, Type requiredReturnType)
        {
            // Like the property overload: an exact return-type match is required unless
            // requiredReturnType is null.
            var method = Methods[name];
            return method != null && (requiredReturnType == null || requiredReturnType == method.ReturnType) ? method : null;
        }

        // Attributes

        public bool HasAttribute<T>() where T : Attribute => Model.HasAttribute<T>();
        public T GetAttribute<T>() where T : Attribute => Model.GetAttribute<T>();
        public IEnumerable<T> GetAttributes<T>() where T : Attribute => Model.GetAttributes<T>();

        // Object

        public override string ToString() => ModelType.Name;
    }
}
