/*
 * Resolves lookup control settings by copying the UILookupAttribute's member names, display
 * provider, item lookup and data source factory, then checking its ItemLookupProperty against the
 * model.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class LookupControlSettingsResolver : ControlSettingsResolver<UILookupAttribute, LookupControlSettings>
    {
        protected override LookupControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UILookupAttribute attribute)
        {
            var settings = CreateSettings();
            settings.ValueMember = attribute.ValueMember;
            settings.DisplayMember = attribute.DisplayMember;
            settings.DisplayProvider = attribute.GetDisplayProvider();
            settings.ItemLookup = attribute.GetItemLookup();
            // This is a method group, so the data source is produced each time DataSourceFactory
            // is invoked, not when the settings are resolved.
            settings.DataSourceFactory = attribute.GetDataSource;
            settings.DataSourceSelectedItemMember = attribute.DataSourceSelectedItemMember;
            // CheckProperty gets no expected type, so a property of any type comes back here. The
            // tuple swap below then moves a property that is not an IItemLookup into
            // DataSourceMember and clears ItemLookupMember.
            settings.ItemLookupMember = resolver.CheckProperty(descriptor, attribute.ItemLookupProperty, null, attribute, nameof(UILookupAttribute.ItemLookupProperty));
            // Older callers name the data source the item is chosen from (a list view model, see DataSourceSelectedItemMember): only an item lookup binds as one
            if (settings.ItemLookupMember != null && !typeof(IItemLookup).IsAssignableFrom(settings.ItemLookupMember.Type))
                (settings.DataSourceMember, settings.ItemLookupMember) = (settings.ItemLookupMember, null);

            return settings;
        }
    }
}
