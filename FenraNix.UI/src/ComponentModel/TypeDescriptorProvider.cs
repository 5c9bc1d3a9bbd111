/*
 * Produces ITypeDescriptor values for data sources, model objects and types. Self-describing
 * objects are asked first. DataTable and DataView sources get one property per column, and
 * everything else falls back to reflection on a type, cached per type. A shared instance is
 * reachable through Default, and the virtual methods let a subclass change any step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.Utils;

namespace FenraNix.UI.ComponentModel
{
    public class TypeDescriptorProvider
    {
        private static TypeDescriptorProvider s_default;

        /// <summary>
        /// The default instance is created on first read, and assigning null is rejected.
        /// </summary>
        public static TypeDescriptorProvider Default { get => s_default ?? (s_default = new TypeDescriptorProvider()); set { Guard.ArgumentNotNull(value, nameof(value)); s_default = value; } }

        /// <summary>
        /// Access goes through the lock in CreateFromType, so each type is reflected once and the
        /// result is shared by later callers.
        /// </summary>
        private readonly Dictionary<Type, ITypeDescriptor> _cache = new Dictionary<Type, ITypeDescriptor>();

        /// <summary>
        /// Cases run in order, so a source implementing ICustomItemTypeDescriptorProvider keeps its
        /// own descriptor even if it is a DataTable or DataView. For other sources CollectionHelper
        /// supplies the item type, and when it finds none the result is null.
        /// </summary>
        public virtual ITypeDescriptor CreateFromDataSource(object dataSource)
        {
            switch (dataSource)
            {
                case null:
                    throw new ArgumentNullException(nameof(dataSource));

                case ICustomItemTypeDescriptorProvider cTypeDescriptorProvider:
                    return cTypeDescriptorProvider.CreateItemTypeDescriptor();

                case DataTable table:
                    return CreateFromDataTable(table.DefaultView);

                case DataView dataView:
                    return CreateFromDataTable(dataView);
            }

            var type = CollectionHelper.GetItemType(dataSource);
            return type != null ? CreateFromType(type) : null;
        }
        public virtual ITypeDescriptor CreateFromObject(object model)
        {
            switch (model)
            {
                case null:
                    throw new ArgumentNullException(nameof(model));

                case ICustomTypeDescriptorProvider cTypeDescriptorProvider:
                    return cTypeDescriptorProvider.GetTypeDescriptor();

                // The older form: a model that lists the data members it shows (its methods stay the type's)
                case ELMEVEX.UI.ComponentModel.IUICustomModelDescriptorProvider cModelDescriptorProvider:
                    // This call binds to the four-parameter constructor, so properties start empty
                    // while the reflected methods and attributes are kept.
                    var builder = new TypeDescriptorBuilder(model.GetType(), false);
                    builder.Properties.AddRange(cModelDescriptorProvider.CreateModelDescriptor()?.Members ?? Array.Empty<IPropertyDescriptor>());
                    return builder.Create();
            }

            return CreateFromType(model.GetType());
        }
        public virtual ITypeDescriptor CreateFromType(Type modelType)
        {
            lock (_cache)
            {
                if (!_cache.TryGetValue(modelType, out var td))
                {
                    td = ReflectionMemberDescriptor.Create(modelType);
                    _cache[modelType] = td;
                }

                return td;
            }
        }

        private static ITypeDescriptor CreateFromDataTable(DataView dataView)
        {
            // Columns are appended after DataRowView's own reflected properties.
            var builder = new TypeDescriptorBuilder(typeof(DataRowView));
            foreach (DataColumn column in dataView.Table.Columns)
            {
                var columnName = column.ColumnName;
                var pd = DelegatePropertyDescriptor.Create<DataRowView>
                (
                    columnName,
                    column.DataType,
                    (LocalizedString)columnName,
                    x => x[columnName],
                    null,
                    new Attribute[]
                    {
                        new UIListColumnAttribute()
                        {
                            // The count includes DataRowView's reflected properties and the
                            // columns already added, so with N reflected properties the columns
                            // get orders N, N+1 and so on, in table order.
                            Order = builder.Properties.Count
                        },
                    }
                );

                builder.Properties.Add(pd);
            }

            return builder.Create();
        }
    }
}
