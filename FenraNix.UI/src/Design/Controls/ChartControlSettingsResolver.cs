/*
 * Builds chart settings by copying the chart attribute's view type, rotation and member names.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class ChartControlSettingsResolver : ControlSettingsResolver<UIChartAttribute, ChartControlSettings>
    {
        protected override ChartControlSettings Resolve(UIModelResolver resolver, UIModelPropertyDescriptor descriptor, UIChartAttribute attribute)
        {
            var s = CreateSettings();
            // With no attribute the settings keep their defaults: the default view type, no
            // rotation and null member names.
            if (attribute != null)
            {
                s.ViewType = attribute.ViewType;
                s.Rotated = attribute.Rotated;
                s.SeriesMember = attribute.SeriesMember;
                s.ArgumentMember = attribute.ArgumentMember;
                s.ValueMember = attribute.ValueMember;
            }
            return s;
        }
    }
}
