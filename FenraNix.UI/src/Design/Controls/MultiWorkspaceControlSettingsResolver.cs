/*
 * Resolves multi-workspace settings from the attribute. ActiveWorkspaceProperty is checked against
 * the model with no type constraint and stored as a descriptor. IdMember is copied as a bare name
 * and is not validated here.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;

namespace FenraNix.UI.Design.Controls
{
    public class MultiWorkspaceControlSettingsResolver : ControlSettingsResolver<UIMultiWorkspaceAttribute, MultiWorkspaceControlSettings>
    {
        protected override MultiWorkspaceControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIMultiWorkspaceAttribute attribute)
        {
            var settings = CreateSettings();
            settings.ActiveWorkspaceMember = resolver.CheckProperty(descriptor, attribute.ActiveWorkspaceProperty, null, attribute, nameof(UIMultiWorkspaceAttribute.ActiveWorkspaceProperty));
            settings.IdMember = attribute.IdMember;

            return settings;
        }
    }
}
