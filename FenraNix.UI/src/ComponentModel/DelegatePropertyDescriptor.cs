/*
 * Describes a property through getter and setter delegates that take untyped objects, with
 * optional hooks for value-change subscription. The generic Create factories wrap strongly typed
 * lambdas into object-based delegates and can append a display-name attribute built from a
 * LocalizedString. A missing setter leaves the property read-only, and a missing hook makes the
 * change-notification methods report false.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class DelegatePropertyDescriptor : INotifyPropertyDescriptor
    {
        public Type ComponentType { get; }
        public Type Type { get; }
        public string Name { get; }
        /// <summary>
        /// Required; the constructor rejects a null getter through Guard.
        /// </summary>
        public Func<object, object> Getter { get; }
        /// <summary>
        /// May be null, meaning there is no setter, and ToString then omits "set;".
        /// </summary>
        public Action<object, object> Setter { get; }
        /// <summary>
        /// Settable after construction; PropertyDescriptorBuilder.Create assigns both hooks in an
        /// object initializer.
        /// </summary>
        public Action<object, EventHandler> AddValueChangedDelegate { get; set; }
        public Action<object, EventHandler> RemoveValueChangedDelegate { get; set; }
        public IList<Attribute> Attributes { get; }

        public DelegatePropertyDescriptor(Type componentType, Type memberType, string memberName, Func<object, object> getter)
            : this(componentType, memberType, memberName, getter, null, null)
        {
        }
        public DelegatePropertyDescriptor(Type componentType, Type memberType, string memberName, Func<object, object> getter, Action<object, object> setter)
            : this(componentType, memberType, memberName, getter, setter, null)
        {
        }
        public DelegatePropertyDescriptor(Type componentType, Type memberType, string memberName, Func<object, object> getter, Action<object, object> setter, IList<Attribute> attributes)
        {
            Guard.ArgumentNotNull(getter, nameof(getter));

            ComponentType = componentType;
            Name = memberName;
            Type = memberType;
            // A null attribute list becomes an empty array, so Attributes is never null.
            Attributes = attributes?.ToFastReadOnly() ?? Array.Empty<Attribute>();
            Getter = getter;
            Setter = setter;
        }

        bool INotifyPropertyDescriptor.AddValueChanged(object component, EventHandler handler)
        {
            // Returns false when no hook is set, so callers can tell that the property cannot
            // report changes; otherwise it forwards the handler and returns true.
            if (AddValueChangedDelegate == null) return false;
            AddValueChangedDelegate(component, handler);
            return true;
        }
        bool INotifyPropertyDescriptor.RemoveValueChanged(object component, EventHandler handler)
        {
            if (RemoveValueChangedDelegate == null) return false;
            RemoveValueChangedDelegate(component, handler);
            return true;
        }
        public override string ToString() => TypeUtils.GetFriendlyTypeName(Type) + " " + Name + " { get; " + (Setter != null ? "set; " : "") + "}";


        public static DelegatePropertyDescriptor Create<TComponent, TValue>(string name, Func<TComponent, TValue> getter, Action<TComponent, TValue> setter = null, IList<Attribute> attributes = null)
        {
            // The setter wrapper turns null into default(TValue), so assigning null to an int
            // property stores 0. A non-null value of the wrong type throws InvalidCastException at
            // the cast, and the getter casts the component in the same way.
            return new DelegatePropertyDescriptor(typeof(TComponent), typeof(TValue), name, c => getter((TComponent)c), setter != null ? (c, v) => setter((TComponent)c, v != null ? (TValue)v : default(TValue)) : null, attributes);
        }
        public static DelegatePropertyDescriptor Create<TComponent, TValue>(string name, LocalizedString displayName, Func<TComponent, TValue> getter, Action<TComponent, TValue> setter = null, IList<Attribute> attributes = null)
        {
            return new DelegatePropertyDescriptor(typeof(TComponent), typeof(TValue), name, c => getter((TComponent)c), setter != null ? (c, v) => setter((TComponent)c, v != null ? (TValue)v : default(TValue)) : null, GetAttributes(displayName, attributes));
        }
        /// <summary>
        /// Untyped-value variant: the caller supplies the property type, and values reach the
        /// setter without any cast.
        /// </summary>
        public static DelegatePropertyDescriptor Create<TComponent>(string name, Type propertyType, Func<TComponent, object> getter, Action<TComponent, object> setter = null, IList<Attribute> attributes = null)
        {
            return Create<TComponent>(name, propertyType, null, getter, setter, attributes);
        }
        public static DelegatePropertyDescriptor Create<TComponent>(string name, Type propertyType, LocalizedString displayName, Func<TComponent, object> getter, Action<TComponent, object> setter = null, IList<Attribute> attributes = null)
        {
            return new DelegatePropertyDescriptor(typeof(TComponent), propertyType, name, c => getter((TComponent)c), setter != null ? (c, v) => setter((TComponent)c, v) : null, GetAttributes(displayName, attributes));
        }

        /// <summary>
        /// Returns the input unchanged when displayName is empty; otherwise it builds a new array,
        /// so the caller's list is never modified.
        /// </summary>
        private static IList<Attribute> GetAttributes(LocalizedString displayName, IList<Attribute> attributes)
        {
            if (displayName.IsEmpty)
                return attributes;

            // A constant string gets a plain DisplayNameAttribute with fixed text; any other
            // string gets a LocalizedDisplayNameAttribute that re-reads the string on each access.
            var displayNameAttribute = displayName.IsConst
                ? new DisplayNameAttribute(displayName.ToString())
                : new LocalizedDisplayNameAttribute(displayName);

            if (attributes == null || attributes.Count == 0)
                return new Attribute[] { displayNameAttribute };

            // Copies the existing attributes and appends the display name last; for example, two
            // attributes produce a three-element array with the display name at index 2.
            var newArray = new Attribute[attributes.Count + 1];
            attributes.CopyTo(newArray, 0);
            newArray[attributes.Count] = displayNameAttribute;

            return newArray;
        }

        private class LocalizedDisplayNameAttribute : DisplayNameAttribute
        {
            private readonly LocalizedString _displayName;

            /// <summary>
            /// Evaluated on every read rather than stored, so the name follows whatever the
            /// LocalizedString yields at that moment.
            /// </summary>
            public override string DisplayName => _displayName.ToString();

            public LocalizedDisplayNameAttribute(LocalizedString displayName)
            {
                _displayName = displayName;
            }
        }
    }
}
