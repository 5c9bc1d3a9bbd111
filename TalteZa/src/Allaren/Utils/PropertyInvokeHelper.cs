/*
 * Gives fast reflective access to one property through accessors built by PropertyUtils. It keeps
 * at most one helper per PropertyInfo in a process-wide thread-safe cache. Callers obtain a helper
 * through GetOrCreate and then call GetValue or SetValue; each of these throws when the property
 * lacks the needed accessor.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Allaren.Utils
{
    /// <summary>
    /// A compiled getter and setter of a property, made once per property (<see cref="GetOrCreate"/>).
    /// </summary>
    public sealed class PropertyInvokeHelper
    {
        /// <summary>
        /// This cache is shared by all threads, and helpers live for the life of the process. Under
        /// a race, GetOrAdd may build a helper twice, but only one is stored and returned.
        /// </summary>
        private static readonly ConcurrentDictionary<PropertyInfo, PropertyInvokeHelper> s_cache = new ConcurrentDictionary<PropertyInfo, PropertyInvokeHelper>();

        private readonly Func<object, object> m_getter;
        private readonly Action<object, object> m_setter;

        private PropertyInvokeHelper(PropertyInfo propertyInfo)
        {
            PropertyInfo = propertyInfo;
            // An accessor is built only when the property can be read or written. A missing
            // accessor stays null, and GetValue or SetValue then throws InvalidOperationException.
            m_getter = propertyInfo.CanRead ? PropertyUtils.BuildGetAccessor(propertyInfo) : null;
            m_setter = propertyInfo.CanWrite ? PropertyUtils.BuildSetAccessor(propertyInfo) : null;
        }

        public PropertyInfo PropertyInfo { get; }

        public static PropertyInvokeHelper GetOrCreate(PropertyInfo propertyInfo)
        {
            // The null check runs before the cache lookup because ConcurrentDictionary rejects
            // null keys.
            VendoGuard.ArgumentNotNull(propertyInfo, nameof(propertyInfo));
            return s_cache.GetOrAdd(propertyInfo, x => new PropertyInvokeHelper(x));
        }

        public object GetValue(object component)
        {
            if (m_getter == null)
                throw new InvalidOperationException("The property " + PropertyInfo.Name + " has no getter.");
            return m_getter(component);
        }

        public void SetValue(object component, object value)
        {
            if (m_setter == null)
                throw new InvalidOperationException("The property " + PropertyInfo.Name + " has no setter.");
            m_setter(component, value);
        }
    }
}
