/*
 * Abstract base for event list rows, wrapping an EventListItemModel together with its owning
 * EventsVM. Display name and text colors are derived from the model on each read.
 */
using ELMEVEX;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using Allaren.UI.ViewModels;
using TalteZa.Resources;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
	using Models.CRM;
	using UI.ViewModels;
	using Vendo.API.DTO.CRM;
	using Vendo.Entities;

    public abstract class EventsItemBaseVM : ListItemVM, IEntityContainer<TalteZa.Entities.Event>
    {
		private EventsVM.EventsFilterVM _parentFilter;
        /// <summary>
        /// The cast result is cached once non-null; if the parent's filter is not an
        /// EventsFilterVM, null is returned and the cast is retried on every access.
        /// </summary>
        internal EventsVM.EventsFilterVM ParentFilter => _parentFilter 
			?? (_parentFilter = Parent.Filter as EventsVM.EventsFilterVM);
        protected EventsVM Parent { get; }
        public EventListItemModel Model { get; }

        Lite.Entities.Event IEntityContainer<Lite.Entities.Event>.Model => Model.Model;

        public override int Id => Model.Id;
        /// <summary>
        /// Takes the first non-empty candidate. For example, an empty subject with a client name
        /// set shows that name, cut to 100 characters. If every text is empty, the Id as text is
        /// shown.
        /// </summary>
        public override string DisplayName => DataHelper.FirstNotNullOrEmpty
        (
            Model.Subject,
            Model.ClientName?.Truncate(100),
            Model.Description?.Truncate(100),
            Model.Id.ToString()
        );
        /// <summary>
        /// Executed events show dark green for both primary and secondary text.
        /// </summary>
        public StyleColor PrimaryColor => Model.RealizationState == ZdarzenieStanRealizacji.Executed
            ? AppColors.DarkGreen
            : UIStyleManager.PrimaryTextColor;
        public StyleColor SecondaryColor => Model.RealizationState == ZdarzenieStanRealizacji.Executed
            ? AppColors.DarkGreen
            : UIStyleManager.SecondaryTextColor;

        public EventsItemBaseVM(EventsVM parent, EventListItemModel model)
        {
            Parent = parent;
            Model = model;
        }
    }
}
