/*
 * Adjusts the base view-model resolver for this platform. List windows with a navigation section
 * become master-detail, and two-state checkboxes keep their label inside the control.
 */
using System.Linq;
using FenraNix.UI.Design;
using FenraNix.UI.Design.Controls;
using FenraNix.UI.Design.Models;
using FenraNix.UI.Design.ViewModels;

namespace FenraNix.UI.XamForms.Design
{
    public class XamFormsViewModelResolver : UIViewModelResolver
    {
        public override UIWindowModel CreateSectionModel(UIModel model)
        {
            var window = base.CreateSectionModel(model);

            // The switch happens only when all of these hold: the window shows a content page, its
            // content is a data control with plain view settings, and the window has a section
            // named "Navigation". That section then fills the master pane in
            // XamFormsViewResolver.CreateView.
            if (window.View is UIContentPageModel page && page.Content is UIDataControlModel list && list.ControlSettings is ViewControlSettings && window.Sections.Any(x => x.Name == "Navigation"))
                list.ControlSettings = new MasterDetailControlSettings();

            return window;
        }
        protected override LabelPosition GetLabelPosition(UIProperty property)
        {
            if (property.Control is BooleanControlSettings s && !s.ThreeState)
                return LabelPosition.Internal;

            return base.GetLabelPosition(property); 
        }
    }
}
