/*
 * Produces model descriptors from a data source, an object instance or a type. Objects and data
 * sources that supply their own descriptor are asked first; otherwise the item type or runtime
 * type is passed to CreateFromType, which reflects over the properties. A shared Default instance
 * is created on first read and can be replaced, and every method is virtual so a subclass can
 * change one step.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System;
    using System.Linq;
    using System.Reflection;
    using FenraNix.UI.ComponentModel;
    using ELMEVEX.Utils;

    public class UIModelDescriptorProvider : IUIModelDescriptorProvider
    {
        static IUIModelDescriptorProvider _default;

        public static IUIModelDescriptorProvider Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new UIModelDescriptorProvider();
                }
                return _default;
            }
            set
            {
                // Null is refused, so setting Default replaces the provider for every caller and
                // never clears it.
                Guard.ArgumentNotNull(value, nameof(value));
                _default = value;
            }
        }

        public virtual IUIModelDescriptor CreateFromDataSource(object dataSource)
        {
            if (dataSource is IUICustomCollectionItemDescriptorProvider ddp)
            {
                return ddp.CreateItemDescriptor();
            }
            else
            {
                // Otherwise the item type is taken from the data source and described by
                // reflection.
                Type dataSourceType = CollectionHelper.GetItemType(dataSource);
                return CreateFromType(dataSourceType);
            }
        }

        public virtual IUIModelDescriptor CreateFromObject(object model)
        {
            Guard.ArgumentNotNull(model, nameof(model));
            if (model is IUICustomModelDescriptorProvider dp)
            {
                return dp.CreateModelDescriptor();
            }
            else
            {
                // we can check, if the model is System.Type, its clear mistake, because you need instance to create descriptor:
                if (model is Type)
                {
                    // Calling GetType on a Type instance would describe System.Type itself rather
                    // than a model.
                    throw new ArgumentException();
                }
                else
                {
                    Type modelType = model.GetType();
                    return CreateFromType(modelType);
                }
            }
        }

        public virtual IUIModelDescriptor CreateFromType(Type modelType)
        {
            IMemberDescriptor componentDescriptor = ReflectionMemberDescriptor.Create(modelType.GetTypeInfo());
            // GetRuntimeProperties also returns non-public and static properties, so the filter
            // keeps only non-indexed properties with a public getter; static ones with a public
            // getter pass as well.
            var members =
                (from p in modelType.GetRuntimeProperties()
                 where p.GetIndexParameters().Length == 0 &&
                    (p.GetMethod?.IsPublic ?? false)
                 select ReflectionMemberDescriptor.CreateProperty(p)).ToList();
            return new UIModelDescriptorTempName(componentDescriptor, members);
        }
    }
}
