/*
 * Shows the Master and Detail view models, each in a content control registered as a child section
 * under SectionRootId. Setting either side unregisters that side's previous section, builds and
 * registers a new container, and then hands the container to the platform control. The detail
 * container is wrapped in DetailContainer, and the platform control receives the inner content
 * control. A null model or a missing SectionController leaves that side empty.
 */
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
        /// <summary>
        /// The container and the handle returned by RegisterSection; both are null (default) when
        /// nothing is shown.
        /// </summary>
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
                // The same model reference keeps its existing section.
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
                // The platform gets the unwrapped content control. When Show returned default,
                // Container is null and the side is cleared.
                Control.Detail = (_detailSection.Container as DetailContainer)?.Inner ?? _detailSection.Container;
            }
        }

        public BindingMasterDetailControl(IMasterDetailControl control)
        {
            Control = control ?? throw new ArgumentNullException(nameof(control));
        }

        private (IContentControl Container, object Section) Show((IContentControl Container, object Section) current, object model, string id)
        {
            // The old section is unregistered first, even when the new model is null.
            if (current.Section != null)
                SectionController?.UnregisterSection(current.Section);

            // Returning default makes the caller assign a null container to the platform control.
            if (model == null || SectionController == null)
                return default;

            var content = Control.VisualController.Platform.ControlFactory.CreateContentControl();
            // Only the "Detail" side is wrapped. The section is registered with the wrapper, while
            // the platform control is given the inner control.
            IContentControl container = id == "Detail" ? new DetailContainer(content) : content;
            var section = SectionController.RegisterSection(SectionRootId, container, id, model);
            return (container, section);
        }

        /// <summary>
        /// The container of the detail view: the platform's content control, known by its type to platforms that lay the detail out differently.
        /// </summary>
        public sealed class DetailContainer : IContentControl
        {
            public IContentControl Inner { get; }
            public IControlVisualController VisualController => Inner.VisualController;
            public object Content
            {
                get => Inner.Content;
                set => Inner.Content = value;
            }

            public DetailContainer(IContentControl inner)
            {
                Inner = inner ?? throw new ArgumentNullException(nameof(inner));
            }
        }

        void IControlWithCleanupBindings.CleanupBindings()
        {
            // Only the model references are dropped; the registered sections and containers stay
            // as they are. Setting the same model again therefore registers a new section.
            _master = null;
            _detail = null;
        }
    }
}
