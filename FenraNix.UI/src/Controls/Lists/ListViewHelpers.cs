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

        /// <summary>
        /// The view of one item built from the list's own item template (ListControlSettings.ItemTemplate) instead of the item type's attributes.
        /// </summary>
        public static UIView CreateItemTemplate(UIPlatform platform, object dataSource, FenraNix.UI.Design.ViewModels.UIWindowModel template)
        {
            if (platform == null)
                throw new ArgumentNullException(nameof(platform));

            var itemDescriptor = (dataSource != null ? TypeDescriptorProvider.Default.CreateFromDataSource(dataSource) : null)
                ?? TypeDescriptorProvider.Default.CreateFromType(typeof(object));
            // the item type's own window model (its logic and commands) drawn with the template's view
            var context = new UIContextDescriptor(itemDescriptor, null, null);
            var settings = new UIViewModelResolverSettings { ListItem = true, PartialView = true };
            var window = platform.CreateViewModelCore(platform.CreateModelCore(context, settings), settings);
            window.View = template.View;
            return platform.CreateViewCore(context, window, settings, null);
        }
    }
}
