/*
 * Base for property attributes that supply a column type and an async component resolver, or that
 * set RemoteDescriptor and ColumnResolver themselves. All constructors are protected, so only
 * derived attributes can create it.
 */
using System;
using System.Threading.Tasks;
using FenraNix.UI.ComponentModel;

namespace FenraNix.UI.Annotations
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UIColumnResolverAttribute : Attribute
    {
        internal Type ColumnType { get; }
        internal Func<IDataSourceContext, object, Task<object>> ComponentResolver { get; }

        public object RemoteDescriptor { get; protected set; }
        public object ColumnResolver { get; protected set; }

        protected UIColumnResolverAttribute() { }
        protected UIColumnResolverAttribute(Type columnType, Func<IDataSourceContext, object, Task<object>> componentResolver)
        {
            ColumnType = columnType;
            ComponentResolver = componentResolver;
        }
        /// <summary>
        /// Wraps a resolver that takes no context into the two-argument shape and discards the
        /// context. Callers then invoke ComponentResolver the same way in both cases.
        /// </summary>
        protected UIColumnResolverAttribute(Type columnType, Func<object, Task<object>> componentResolver)
        {
            ColumnType = columnType;
            ComponentResolver = (_, component) => componentResolver(component);
        }

        /// <summary>
        /// Empty hook for derived types to override.
        /// </summary>
        protected internal virtual void Initialize() { }
    }
}
