using System;
using FenraNix.UI.Controls.Panels;
using FenraNix.UI.Runtime;

namespace FenraNix.UI.Controls.BindingWrappers
{
    /// <summary>
    /// A master-detail control whose two sides show view models (Master and Detail) as child sections of the view.
    /// </summary>
    internal class BindingMasterDetailControl : IVisualControl, IControlWithDynamicSections, IControlWithCleanupBindings
    {
        private object _master;
        private object _detail;
        private (IContentControl Container, object Section) _masterSection;
        private (IContentControl Container, object Section) _detailSection;

        private IMasterDetailControl Control { get; }

        public IControlVisualController VisualController => Control.VisualController;
        public string SectionRootId { get; set; }
        public ISectionController SectionController { get; set; }

        public object Master
        {
            get => _master;
            set
            {
                if (ReferenceEquals(_master, value))
                    return;

                _master = value;
                _masterSection = Show(_masterSection, value, "Master");
                Control.Master = _masterSection.Container;
            }
        }
        public object Detail
        {
            get => _detail;
            set
            {
                if (ReferenceEquals(_detail, value))
                    return;

                _detail = value;
                _detailSection = Show(_detailSection, value, "Detail");
                Control.Detail = _detailSection.Container;
            }
        }

        public BindingMasterDetailControl(IMasterDetailControl control)
        {
            Control = control ?? throw new ArgumentNullException(nameof(control));
        }

        private (IContentControl Container, object Section) Show((IContentControl Container, object Section) current, object model, string id)
        {
            if (current.Section != null)
                SectionController?.UnregisterSection(current.Section);

            if (model == null || SectionController == null)
                return default;

            var container = Control.VisualController.Platform.ControlFactory.CreateContentControl();
            var section = SectionController.RegisterSection(SectionRootId, container, id, model);
            return (container, section);
        }

        void IControlWithCleanupBindings.CleanupBindings()
        {
            _master = null;
            _detail = null;
        }
    }
}
