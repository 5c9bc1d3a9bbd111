/*
 * Wraps one child event row for a list. It shows an ordinal number, the creation date, the
 * employee, the subject and the description in a fixed two-column grid. The text colours come from
 * the row's realization state.
 */
using TalteZa.Models.CRM;
using TalteZa.Modules.CRM.Events.Logic;
using TalteZa.Resources;
using TalteZa.UI.Models;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using Vendo.Entities;
using TalteZa.Entities;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public class EventChildListItemVM : Allaren.UI.ViewModels.ListItemVM, IEntityContainer<Event>
    {
        public EventChildListItemModel Model { get; }

        /// <summary>
        /// The explicit interface member hands out the Event entity held inside the row model, not
        /// the row model itself.
        /// </summary>
        Event IEntityContainer<Event>.Model => Model.Model;

        public override int Id => Model.Id;

        public override string DisplayName => Topic;

        /// <summary>
        /// Both colours are worked out from the same realization state. Only the base text colour
        /// passed in differs, so primary and secondary text change together when the state changes.
        /// </summary>
        public ELMEVEX.UI.StyleColor PrimaryColor
        {
            get => EventHelper.GetStyleColor(Model.RealizationState, UIStyleManager.PrimaryTextColor);
        }
        public ELMEVEX.UI.StyleColor SecondaryColor
        {
            get => EventHelper.GetStyleColor(Model.RealizationState, UIStyleManager.SecondaryTextColor);
        }

        [UIListColumn]
        [UILayout(0, 0, RowSpan = 2, ColumnSize = 50, ColumnSizeMode = SizeMode.Fixed, VerticalOptions = LayoutOptions.Center)]
        public string OrdinalNumber
        {
            get
            {
                // A prefix "3" with number 7 gives "3.7". A null or empty prefix gives just "7".
                if (string.IsNullOrEmpty(Model.OrdinalNumberPrefix))
                    return Model.OrdinalNumber.ToString();
                else
                    return string.Format("{0}.{1}", Model.OrdinalNumberPrefix, Model.OrdinalNumber);
            }
        }

        [UIListColumn]
        [UILayout(0, 1)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string Created => Model.Created.HasValue ? $"{Model.Created:yyyy-MM-dd}" : string.Empty;

        [UIListColumn]
        [UILayout(0, 2, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string EmployeeName => Model.EmployeeName;

        [UIListColumn]
        [UILayout(1, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(PrimaryColor), FontProperty = nameof(UIStyleManager.BoldFont))]
        public string Topic => Model.Subject;

        [UIListColumn]
        [UILayout(2, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string Description => Model.Description;


        public EventChildListItemVM(EventChildListItemModel model)
        {
            Model = model;
        }
    }
}
