/*
 * Fills WorkspaceControlSettings from a UIWorkspaceAttribute. The resolver checks the active
 * window and panel property names and turns them into descriptors, while the id, panel-flag and
 * view member names are copied as plain strings.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class WorkspaceControlSettingsResolver : ControlSettingsResolver<UIWorkspaceAttribute, WorkspaceControlSettings>
    {
        protected override WorkspaceControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIWorkspaceAttribute attribute)
        {
            var settings = CreateSettings();

            settings.ViewType = attribute.ViewType;
            settings.ActiveWindowMember = resolver.CheckProperty(descriptor, attribute.ActiveWindowProperty, null, attribute, nameof(UIWorkspaceAttribute.ActiveWindowProperty));
            settings.ActivePanelMember = resolver.CheckProperty(descriptor, attribute.ActivePanelProperty, null, attribute, nameof(UIWorkspaceAttribute.ActivePanelProperty));
            settings.IdMember = attribute.IdMember;
            settings.IsPanelMember = attribute.IsPanelMember;
            settings.ViewMember = attribute.ViewMember;
            // Every value comes from the attribute, so AllowClose here replaces the settings'
            // default of true.
            settings.AllowClose = attribute.AllowClose;

            return settings;
        }
    }
}
