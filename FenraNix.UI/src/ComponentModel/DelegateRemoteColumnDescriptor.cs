/*
 * Resolves nested components for column values in one batch per data source context. A Cache is
 * stored in the context under this descriptor as key. ReadBegin creates or clears it, ReadInclude
 * gathers distinct non-null values, and ReadEndAsync awaits the resolver for each value not yet
 * resolved. GetNestedColumnComponent then looks up results and returns null for values never
 * resolved. ReadInclude and ReadEndAsync cast the context entry directly, so ReadBegin must run
 * first on that context.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    internal class DelegateRemoteColumnDescriptor : IRemoteColumnDescriptor
    {
        private class Cache
        {
            /// <summary>
            /// Values met in the current read pass are cleared by each ReadBegin, while Values
            /// keeps earlier results so they are not resolved again.
            /// </summary>
            public readonly HashSet<object> Items = new HashSet<object>();
            public readonly Dictionary<object, object> Values = new Dictionary<object, object>();
        }

        public Func<IDataSourceContext, object, Task<object>> NestedComponentResolver { get; }
        public DelegateRemoteColumnDescriptor(Func<IDataSourceContext, object, Task<object>> nestedComponentResolver)
        {
            NestedComponentResolver = nestedComponentResolver;
        }

        public object GetNestedColumnComponent(DataSourceContext context, object value)
        {
            if (value is null)
                return null;

            var cache = context[this] as Cache;
            return cache?.Values.TryGetValueDefault(value);
        }

        public void PrepareContext(DataSourceContext context) { }

        public void ReadBegin(DataSourceContext context)
        {
            var cache = (Cache)context[this];
            if (cache is null)
                context[this] = new Cache();
            else
                cache.Items.Clear();
        }
        public void ReadInclude(DataSourceContext context, object value)
        {
            if (value is null)
                return;

            var cache = (Cache)context[this];
            cache.Items.Add(value);
        }
        public async Task ReadEndAsync(DataSourceContext context)
        {
            var cache = (Cache)context[this];
            // Resolution is sequential: each resolver call is awaited before the next item starts.
            foreach (var item in cache.Items)
                if (!cache.Values.ContainsKey(item))
                    cache.Values[item] = await NestedComponentResolver((IDataSourceContext)context, item).ConfigureAwait(false);
        }
    }
}
