/*
 * Reads a named value from objects: dictionaries by key, other objects through a getter built by
 * reflection and kept for the most recent type, so repeated reads of one type skip the lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

namespace FenraNix.Utils
{
    /// <summary>
    /// Reads a member (property or field) of items by its name, keeping the getter for the last item type.
    /// </summary>
    public struct MemberDelegateCache
    {
        private Type _type;
        private Func<object, object> _getter;

        public string MemberName { get; }
        public bool IsEmpty => string.IsNullOrEmpty(MemberName);

        public MemberDelegateCache(string memberName)
        {
            MemberName = memberName;
            _type = null;
            _getter = null;
        }

        public object this[object component] => TryGetValue(component, out var value) ? value : null;

        public bool TryGetValue(object component, out object value)
        {
            value = null;
            // A null component or a null or empty name gives false with value null, and the
            // indexer cannot tell this apart from a null member value.
            if (component == null || IsEmpty)
                return false;

            if (component is IDictionary<string, object> dictionary)
                return dictionary.TryGetValue(MemberName, out value);

            var type = component.GetType();
            // A null getter is cached as well, so a type lacking the member fails fast;
            // alternating types rebuild the getter on each call, and as a struct the cache lives
            // only in the variable the call runs on.
            if (type != _type)
            {
                _type = type;
                _getter = CreateGetter(type, MemberName);
            }

            if (_getter == null)
                return false;

            value = _getter(component);
            return true;
        }

        private static Func<object, object> CreateGetter(Type type, string memberName)
        {
            var property = type.GetProperty(memberName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null && property.GetIndexParameters().Length == 0 && property.CanRead)
                return property.GetValue;

            var field = type.GetField(memberName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
                return field.GetValue;

            var descriptor = TypeDescriptor.GetProperties(type)[memberName];
            return descriptor != null ? descriptor.GetValue : null;
        }

        public override string ToString() => MemberName ?? "";
    }
}
