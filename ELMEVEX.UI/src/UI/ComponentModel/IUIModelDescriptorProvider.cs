/*
 * Builds a model descriptor from a data source, an object instance or a type.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System;

    public interface IUIModelDescriptorProvider
    {
        IUIModelDescriptor CreateFromDataSource(object dataSource);

        IUIModelDescriptor CreateFromObject(object model);

        IUIModelDescriptor CreateFromType(Type modelType);
    }
}
