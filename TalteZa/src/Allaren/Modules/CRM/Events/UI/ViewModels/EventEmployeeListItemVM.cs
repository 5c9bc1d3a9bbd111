/*
 * Presents an EventEmployeeListItemModel as a list row with login, number and name columns. All
 * three columns take their text colour from FontColor, which maps the realization state to a
 * colour. The login is looked up in VendoDictionaries on every read, not stored.
 */
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventEmployeeListItemVM : ListItemVM
    {
        public EventEmployeeListItemModel Model { get; }

        /// <summary>
        /// Comes from the model, which holds 0 when the entity had no Id.
        /// </summary>
        public override int Id => Model.Id;

        /// <summary>
        /// A missing employee id is looked up as 0. A null employee or a null code yields an empty
        /// string.
        /// </summary>
        [UIListColumn(19, Size = 80)]
        [UIStyle(ColorProperty = nameof(FontColor))]
        [DisplayName("Login")]
        public string EmployeeLogin => VendoDictionaries.GetEmployee(Model.EmployeeId ?? 0)?.Code ?? string.Empty;

        [UIListColumn(24)]
        [UILayout(25)]
        [UIStyle(ColorProperty = nameof(FontColor))]
        [DisplayName("Numer")]
        public string Number => Model.EventNumber;

        [UIListColumn(30)]
        [UILayout(31)]
        [UIStyle(ColorProperty = nameof(FontColor))]
        [DisplayName("Nazwa")]
        public override string DisplayName => Model.Name;

        /// <summary>
        /// Cancelled rows use the danger colour and executed rows the success colour. Any other
        /// state uses the default colour.
        /// </summary>
        public UIColor FontColor
        {
            get
            {
                switch (Model.ERealizationState)
                {
                    case EventEmployeeRealizationStates.Cancelled:
                        return UIColors.Danger;
                    case EventEmployeeRealizationStates.Executed:
                        return UIColors.Success;
                    default:
                        return UIColors.Default;
                }
            }
        }

        public EventEmployeeListItemVM(EventEmployeeListItemModel model)
        {
            Model = model;
        }
    }
}
