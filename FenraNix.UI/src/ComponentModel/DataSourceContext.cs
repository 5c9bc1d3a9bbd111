/*
 * Carries one data source together with its owner and platform, and gives it its own column
 * resolver and a key-value store where other code can attach extra state. The data source and the
 * platform are required, while the owner may be null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class DataSourceContext : IDataSourceContext
    {
        private readonly Dictionary<object, object> _data = new();

        public object Owner { get; }
        public object DataSource { get; }
        internal IList DataSourceList { get; set; }
        internal UI.UIPlatform Platform { get; }
        public ITypeConverter TypeConverter => Platform.TypeConverter;
        internal DataSourceColumnResolver ColumnResolver { get; }

        public object this[object key]
        {
            get
            {
                if (key == null)
                    throw new ArgumentNullException(nameof(key));

                return _data.TryGetValueDefault(key, null);
            }
            set
            {
                if (key == null)
                    throw new ArgumentNullException(nameof(key));

                // Assigning null removes the key, so reading a key that is absent and reading one
                // that was set to null both return null.
                if (value == null)
                    _data.Remove(key);
                else
                    _data[key] = value;
            }
        }


        public DataSourceContext(object owner, object dataSource, UI.UIPlatform platform)
        {
            Owner = owner;
            DataSource = dataSource ?? throw new ArgumentNullException(nameof(dataSource));
            Platform = platform ?? throw new ArgumentNullException(nameof(platform));

            // Created last because the resolver's constructor reads DataSource from this context,
            // so DataSource has to be assigned first.
            ColumnResolver = new(this, platform.TypeColumnDescriptorProvider);
        }
    }
}
