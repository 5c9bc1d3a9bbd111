using System;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Controls.Lists
{
    /// <summary>
    /// Helpers of list controls that show their items with views built from the item type's attributes.
    /// </summary>
    public static class ListViewHelpers
    {
        /// <summary>
        /// The view of one item of the data source (a list item view: UIViewModelResolverSettings.ListItem), built by the platform
        /// from the item type's descriptor; the list binds it to each item.
        /// </summary>
        public static UIView CreateItemTemplateFromDataSource(UIPlatform platform, object dataSource)
        {
            if (platform == null)
                throw new ArgumentNullException(nameof(platform));

            var itemDescriptor = (dataSource != null ? TypeDescriptorProvider.Default.CreateFromDataSource(dataSource) : null)
                ?? TypeDescriptorProvider.Default.CreateFromType(typeof(object));
            var contextDescriptor = new UIContextDescriptor(itemDescriptor, null, null);

            return platform.CreateView(contextDescriptor, new UIViewModelResolverSettings { ListItem = true, PartialView = true });
        }
    }
}
