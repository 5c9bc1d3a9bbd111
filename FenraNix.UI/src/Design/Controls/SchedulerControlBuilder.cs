/*
 * Builds a scheduler view control by wrapping the factory's platform control in a
 * BindingSchedulerControl and registering it as the root control for the model property. The
 * wrapper is then given the settings' Mapping and bound to the optional interval, resources and
 * grouping properties, and always to the model property as DataSource. Enter, update and create
 * commands, where set, are attached to the item clicked, updated and created events.
 */
using FenraNix.UI.Design.ViewModels;
using FenraNix.UI.Controls.BindingWrappers;
using FenraNix.UI.Controls.Views;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Views;

namespace FenraNix.UI.Design.Controls
{
    public class SchedulerControlBuilder : ControlBuilder<SchedulerControlSettings>
    {
        protected override UIViewControl Build(UIViewResolver resolver, UIDataControlModel model, SchedulerControlSettings settings)
        {
            var viewControl = resolver.ControlFactory.CreateSchedulerControl();
            var bindingControl = new BindingSchedulerControl(viewControl);
            var uiControl = resolver.RegisterRootControl(bindingControl, model.Property);
            // Mapping is assigned on the wrapper directly, not through a binding, so it is fixed
            // at build time.
            bindingControl.Mapping = settings.Mapping;

            // Bindings
            if (settings.IntervalProperty != null)
                uiControl.AddBinding(nameof(ISchedulerViewControl.Interval), settings.IntervalProperty, false);
            if (settings.ResourcesProperty != null)
                uiControl.AddBinding(nameof(BindingSchedulerControl.ResourcesDataSource), settings.ResourcesProperty);
            if (settings.GroupingProperty != null)
                uiControl.AddBinding(nameof(ISchedulerViewControl.Grouping), settings.GroupingProperty);
            // This binding is added for every scheduler, whichever optional bindings were skipped
            // above.
            uiControl.AddBinding("DataSource", model.Property);

            // Actions
            if (settings.EnterCommand != null)
                resolver.Builder.AddActionBinding(bindingControl, nameof(BindingSchedulerControl.ItemClicked), settings.EnterCommand);
            if (settings.UpdateCommand != null)
                resolver.Builder.AddActionBinding(bindingControl, nameof(BindingSchedulerControl.ItemUpdated), settings.UpdateCommand);
            if (settings.CreateCommand != null)
                resolver.Builder.AddActionBinding(bindingControl, nameof(BindingSchedulerControl.ItemCreated), settings.CreateCommand);

            return uiControl;
        }
    }
}
