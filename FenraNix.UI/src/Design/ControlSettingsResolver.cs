/*
 * Produces control settings for a model property from its UIDataTypeAttribute. Callers hold
 * resolvers through the untyped base. The generic base reports TAttribute through AttributeType,
 * casts the incoming attribute, and forwards to the typed Resolve that subclasses implement. Those
 * subclasses can start from CreateSettings, which defaults to a parameterless new TSettings.
 */
using System;
using System.Collections.Generic;
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design
{
    public abstract class ControlSettingsResolver
    {
        public abstract Type AttributeType { get; }
        /// <summary>
        /// Type.EmptyTypes is an empty array, so the default list is fixed-size and calling Add on
        /// it throws NotSupportedException.
        /// </summary>
        public virtual IList<Type> ValueTypes { get; } = Type.EmptyTypes;

        public abstract UIControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDataTypeAttribute attribute);
    }
    public abstract class ControlSettingsResolver<TAttribute, TSettings> : ControlSettingsResolver
        where TAttribute : UIDataTypeAttribute
        where TSettings : UIControlSettings, new()
    {
        public sealed override Type AttributeType { get; } = typeof(TAttribute);

        protected abstract TSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, TAttribute attribute);
        /// <summary>
        /// An attribute of any other UIDataTypeAttribute subclass makes this cast throw
        /// InvalidCastException.
        /// </summary>
        public sealed override UIControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIDataTypeAttribute attribute) => 
            this.Resolve(resolver, descriptor, (TAttribute)attribute);

        protected virtual TSettings CreateSettings() => new TSettings();
    }
}
