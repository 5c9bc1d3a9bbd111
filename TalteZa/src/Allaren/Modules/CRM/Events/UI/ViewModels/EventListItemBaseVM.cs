/*
 * Abstract base for event list rows that wraps a list model and exposes its ID, a display name,
 * colours driven by realization state, and asynchronous loading of the full Event entity. The row
 * style takes its colour from SecondaryColor.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using FenraNix.UI.Styles;
using Allaren.Utils;
using Allaren.Data.Entities.Core;
using Allaren.UI.ViewModels;
using Vendo.API.DTO.CRM;
using FenraNix.UI;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIStyle(ColorProperty = nameof(SecondaryColor))]
    public abstract class EventListItemBaseVM : ListItemVM<TalteZa.Models.CRM.EventListItemModel>, IEntityContainer<TalteZa.Entities.Event>
    {
        private EventsVM.EventsFilterVM _parentFilter;
        /// <summary>
        /// The cast result is stored only when non-null; if Parent.Filter is not an EventsFilterVM,
        /// the cast runs again on every access and yields null.
        /// </summary>
        internal EventsVM.EventsFilterVM ParentFilter => _parentFilter ?? (_parentFilter = Parent.Filter as EventsVM.EventsFilterVM);
        protected EventsVM Parent { get; }

        public override int Id => Model.Id;
        [DisplayName("Nazwa")]
        public override string DisplayName => Allaren.Utils.VendoDataHelper.FirstNotNullOrEmpty(Model.Subject, Model.ClientName?.Truncate(100), Model.Description?.Truncate(100), Model.Id.ToString());

        /// <summary>
        /// Wykonane maps to DarkGreen, Anulowane to LighterGrey, and any other state to the style
        /// manager's primary text colour.
        /// </summary>
        public UIColor PrimaryColor =>
                Model.ERealizationState == ZdarzenieStanRealizacji.Wykonane ? AppColors.DarkGreen :
                Model.ERealizationState == ZdarzenieStanRealizacji.Anulowane ? AppColors.LighterGrey :
                                                                               UIStyleManager.PrimaryTextColor;
        public UIColor SecondaryColor =>
                Model.ERealizationState == ZdarzenieStanRealizacji.Wykonane ? AppColors.DarkGreen :
                Model.ERealizationState == ZdarzenieStanRealizacji.Anulowane ? AppColors.LighterGrey :
                                                                               UIStyleManager.SecondaryTextColor;

        public EventListItemBaseVM(EventsVM parent, TalteZa.Models.CRM.EventListItemModel model)
        {
            Parent = parent;
            Model = model;
        }

        /// <summary>
        /// Satisfies IEntityContainer by delegating to the list model's own GetModel.
        /// </summary>
        public Task<TalteZa.Entities.Event> GetModel()
        {
            return Model.GetModel();
        }
    }
}
