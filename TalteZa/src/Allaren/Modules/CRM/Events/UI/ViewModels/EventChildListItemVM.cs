/*
 * One row of the list of child events, wrapping an EventChildListItemModel. The columns read
 * straight from the model. The topic, date, employee and description take the colors that
 * EventHelper derives from the realization state, through UIStyle ColorProperty. GetModel hands
 * over to the model to load the full Event.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Styles;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Logic;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.UI.Controllers;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventChildListItemVM : ListItemVM, IEntityContainer<Event>
    {
        public EventChildListItemModel Model { get; }

        public override int Id => Model.Id;
        [DisplayName("Nazwa")]
        public override string DisplayName => Topic;

        /// <summary>
        /// Both colors come from the realization state; the style manager's primary or secondary
        /// text color is passed as the base color for each.
        /// </summary>
        public UIColor PrimaryColor => EventHelper.GetStyleColor(Model.RealizationState, UIStyleManager.PrimaryTextColor);
        public UIColor SecondaryColor => EventHelper.GetStyleColor(Model.RealizationState, UIStyleManager.SecondaryTextColor);

        [UIListColumn(24, Alignment = UIAlignment.Center)]
        [UILayout(0, 0, RowSpan = 2, ColumnSizeMode = SizeMode.Auto, ColumnSize = 50, Alignment = UILayoutAlignment.Center)]
        public string OrdinalNumber
        {
            get
            {
                // Without a prefix only the number is shown ("7"); with prefix "A" the result is
                // "A.7".
                if (string.IsNullOrEmpty(Model.OrdinalNumberPrefix))
                    return Model.OrdinalNumber.ToString();

                return $"{Model.OrdinalNumberPrefix}.{Model.OrdinalNumber}";
            }
        }
        [UIListColumn(28, Alignment = UIAlignment.Center)]
        [UILayout(0, 1)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string Created => Model.Created.HasValue ? $"{Model.Created:yyyy-MM-dd}" : string.Empty;

        [UIListColumn(33)]
        [UILayout(0, 2, Alignment = UILayoutAlignment.Center)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        [DisplayName("Pracownik")]
        public string EmployeeName => Model.EmployeeName;

        [UIListColumn(39)]
        [UILayout(1, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(PrimaryColor), FontProperty = nameof(BoldFont))]
        [DisplayName("Temat")]
        public string Topic => Model.Subject;

        [UIListColumn(45)]
        [UILayout(2, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        [DisplayName("Opis")]
        public string Description => Model.Description;

        public EventChildListItemVM(EventChildListItemModel model)
        {
            Model = model;
        }

        public Task<Event> GetModel()
        {
            return Model.GetModel();
        }
    }
}
