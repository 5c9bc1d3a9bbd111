/*
 * Builds column descriptor sets, either for the items of a data source or for a given type. A
 * source that describes its own columns is used as is. A source whose item type is unknown, a
 * string or a simple value type gets one self column. Any other item type goes through a
 * UIModelDescriptor and a model column resolver obtained from the injected factory on each call.
 */
using FenraNix.UI.Components;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Descriptors;
using FenraNix.Utils;
using System;

namespace FenraNix.UI.ComponentModel
{
    public class TypeColumnDescriptorProvider
    {
        private Func<ModelColumnResolver> ModelColumnResolverProvider { get; }

        public TypeColumnDescriptorProvider(Func<ModelColumnResolver> modelColumnResolverProvider)
        {
            ModelColumnResolverProvider = modelColumnResolverProvider ?? throw new ArgumentNullException(nameof(modelColumnResolverProvider));
        }

        public virtual ITypeColumnsDescriptor CreateFromDataSource(object dataSource)
        {
            if (dataSource == null)
                throw new ArgumentNullException(nameof(dataSource));

            if (dataSource is ICustomItemTypeColumnsDescriptorProvider icdp)
                return icdp.GetTypeColumnsDescriptor();

            var itemTypeDescriptor = TypeDescriptorProvider.Default.CreateFromDataSource(dataSource);
            if (itemTypeDescriptor == null)
                return new ThisColumnsDescriptor(typeof(object));
            
            // Tuples and key-value types are value types, but they are still split into member
            // columns.
            if (itemTypeDescriptor.Type == typeof(string) || itemTypeDescriptor.Type.IsValueType && !itemTypeDescriptor.Type.IsTuple(true) && !itemTypeDescriptor.Type.IsKeyValueType())
                return new ThisColumnsDescriptor(itemTypeDescriptor.Type);

            return CreateFromItemDescriptor(itemTypeDescriptor);
        }
        public virtual ITypeColumnsDescriptor CreateFromType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            var itemTypeDescriptor = TypeDescriptorProvider.Default.CreateFromType(type);
            return CreateFromItemDescriptor(itemTypeDescriptor);
        }
        public virtual ITypeColumnsDescriptor CreateFromItemDescriptor(ITypeDescriptor itemTypeDescriptor)
        {
            if (itemTypeDescriptor == null)
                throw new ArgumentNullException(nameof(itemTypeDescriptor));

            var descriptor = new UIModelDescriptor(itemTypeDescriptor);
            // The factory is called on every call, so no resolver is kept between calls.
            var columnResolver = ModelColumnResolverProvider();

            return columnResolver.Resolve(descriptor);
        }
    }
}
