using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using FenraNix.UI.ComponentModel;

namespace ELMEVEX.UI.ComponentModel
{
    /// <summary>
    /// Contains a convenience method for creating custom properties, replacing <see cref="CustomProperty"/>.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Builder is fitting.")]
    public static class CustomPropertyBuilder
    {
        /// <summary>
        /// Creates a custom property descriptor for a certain type.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="getter">The getter function for getting the property value from a TComponent object.</param>
        /// <param name="setter">The setter function for setting the property value to a TComponent object.</param>
        /// <param name="attributes">The attributes.</param>
        public static IDataMemberDescriptor Create<TComponent, TProperty>(string name, Func<TComponent, TProperty> getter, Action<TComponent, TProperty> setter = null, IList<Attribute> attributes = null)
        {
            return Create(name, (LocalizedString)(string)null, getter, setter, attributes);
        }

        /// <summary>
        /// Creates a custom property descriptor for a certain type.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="displayName">The display name of the property.</param>
        /// <param name="getter">The getter function for getting the property value from a TComponent object.</param>
        /// <param name="setter">The setter function for setting the property value to a TComponent object.</param>
        /// <param name="attributes">The attributes.</param>
        public static IDataMemberDescriptor Create<TComponent, TProperty>(string name, LocalizedString displayName, Func<TComponent, TProperty> getter, Action<TComponent, TProperty> setter, IList<Attribute> attributes)
        {
            return new DelegateDataMemberDescriptor(
                typeof(TComponent),
                typeof(TProperty),
                name,
                x => x is TComponent ? (object)getter((TComponent)x) : null,
                setter != null ? (c, v) =>
                                   {
                                       if (c is TComponent && (v is TProperty || (v == null && default(TProperty) == null)))
                                       {
                                           setter((TComponent)c, (TProperty)v);
                                       }
                                   } : (Action<object, object>)null, GetAttributes(displayName, attributes));
        }

        /// <summary>
        /// Creates a custom property descriptor for a certain type.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="propertyType">The property type.</param>
        /// <param name="getter">The getter function for getting the property value from a TComponent object.</param>
        /// <param name="setter">The setter function for setting the property value to a TComponent object.</param>
        /// <param name="attributes">The attributes.</param>
        public static IDataMemberDescriptor Create<TComponent>(string name, Type propertyType, Func<TComponent, object> getter, Action<TComponent, object> setter, IList<Attribute> attributes)
        {
            return Create(name, propertyType, (LocalizedString)(string)null, getter, setter, attributes);
        }

        /// <summary>
        /// Creates a custom property descriptor for a certain type.
        /// </summary>
        /// <param name="name">The property name.</param>
        /// <param name="propertyType">The property type.</param>
        /// <param name="displayName">The display name of the property.</param>
        /// <param name="getter">The getter function for getting the property value from a TComponent object.</param>
        /// <param name="setter">The setter function for setting the property value to a TComponent object.</param>
        /// <param name="attributes">The attributes.</param>
        public static IDataMemberDescriptor Create<TComponent>(string name, Type propertyType, LocalizedString displayName, Func<TComponent, object> getter, Action<TComponent, object> setter, IList<Attribute> attributes)
        {
            return new DelegateDataMemberDescriptor(
                typeof(TComponent),
                propertyType,
                name,
                x => x is TComponent ? getter((TComponent)x) : null,
                setter != null ? (c, v) =>
                                   {
                                       if (c is TComponent)
                                       {
                                           setter((TComponent)c, v);
                                       }
                                   } : (Action<object, object>)null, GetAttributes(displayName, attributes));
        }
        
        private static IList<Attribute> GetAttributes(LocalizedString displayName, IList<Attribute> attributes)
        {
            if (displayName.IsEmpty)
            {
                return attributes;
            }
            var displayNameAttribute = new LocalizedDisplayNameAttribute(displayName);
                
            if (attributes == null)
            {
                return new Attribute[] { displayNameAttribute };
            }

            var completeAttributes = new List<Attribute>(attributes.Count + 1);
            foreach (var attribute in attributes)
            {
                completeAttributes.Add(attribute);
            }
            completeAttributes.Add(displayNameAttribute);
            return completeAttributes;
        }

        private class LocalizedDisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
        {
            private readonly LocalizedString _displayName;

            public override string DisplayName
            {
                get
                {
                    return _displayName.ToString();
                }
            }
            
            public LocalizedDisplayNameAttribute(LocalizedString displayName)
            {
                _displayName = displayName;
            }
        }
    }
}
