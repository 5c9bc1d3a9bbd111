/*
 * Resolves navigation bar settings from the UINavBarAttribute. Plain member names are copied, the
 * group source and active item properties are checked against the model with no type constraint,
 * and the enter command is resolved through CheckCommand. The attribute's ItemGroupMember lands in
 * ItemGroupIdMember, and ShowFind always takes the attribute's value, replacing the default true.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class NavBarControlSettingsResolver : ControlSettingsResolver<UINavBarAttribute, NavBarControlSettings>
    {
        protected override NavBarControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UINavBarAttribute attribute)
        {
            var settings = CreateSettings();
            settings.ItemGroupIdMember = attribute.ItemGroupMember;
            settings.ItemIconMember = attribute.ItemIconMember;
            settings.ItemDisplayMember = attribute.ItemDisplayMember;
            settings.ItemLinkMember = attribute.ItemLinkMember;
            settings.GroupSourceProperty = resolver.CheckProperty(descriptor, attribute.GroupSourceProperty, null, attribute, nameof(UINavBarAttribute.GroupSourceProperty));
            settings.GroupIdMember = attribute.GroupIdMember;
            settings.GroupIconMember = attribute.GroupIconMember;
            settings.GroupDisplayMember = attribute.GroupDisplayMember;
            settings.ActiveItemProperty = resolver.CheckProperty(descriptor, attribute.ActiveItemProperty, null, attribute, nameof(UINavBarAttribute.ActiveItemProperty));
            settings.ShowFind = attribute.ShowFind;
            settings.EnterCommand = resolver.CheckCommand(descriptor, attribute.EnterCommand, attribute, nameof(UINavBarAttribute.EnterCommand));

            return settings;
        }
    }
}
