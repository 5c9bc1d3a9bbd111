/*
 * Presents one event in a priority list. It exposes model fields both as list columns and as grid
 * cells for the card layout, with colours and fonts taken from the base view model's style
 * properties. Priority zero means no priority. The constructor can overwrite the model's priority
 * with a value passed in.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Api.Users;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{

    public class EventsPriorityItemVM : EventsItemBaseVM
    {
        [UILayout(0, 0, RowSpan = 3, Alignment = UILayoutAlignment.Center, ColumnSize = 43, ColumnSizeMode = SizeMode.Auto)]
        [UIStyle(Font = "@headline", ColorProperty = nameof(SecondaryColor))]
        public string Priority => Model.Priority == 0 ? "---" : Model.Priority.ToString();

        [UIListColumn(18, Alignment = UIAlignment.Center, AutoSize = false, Size = 50, Order = 0)]
        [DisplayName("Priorytet")]
        public int? PriorityColumn => Model.Priority == 0 ? null : (int?)Model.Priority;

        [UIListColumn(27, AutoSize = false, Size = 100, Format = "yyyy-MM-dd HH:mm")]
        [UILayout(0, 1)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public DateTime Start => Model.Start;

        [UIListColumn(33, AutoSize = false, Size = 100)]
        [UILayout(0, 2, Alignment = UILayoutAlignment.End)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string Client => Model.ClientCode;

        [UIListColumn(38, AutoSize = true, Size = 200)]
        [UILayout(1, 1, ColumnSpan = 2)]
        [UIStyle(FontProperty = nameof(BoldFont), ColorProperty = nameof(PrimaryColor))]
        public string Subject => Model.Subject.EllipsisTo(256);

        [UIListColumn(43, AutoSize = false, Size = 100, Hidden = true)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        [UISupportedOn(UIPlatformKind.Full)]
        public virtual string OwnerName => Model.OwnerName;

        [UIListColumn(48, Alignment = UIAlignment.Center, AutoSize = false, Size = 100, Hidden = true, Format = "yyyy-MM-dd HH:mm")]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        [UISupportedOn(UIPlatformKind.Full)]
        public virtual DateTime End => Model.End;

        [UIListColumn(53, Order = 5, AutoSize = false, Size = 100)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        [UISupportedOn(UIPlatformKind.Full)]
        public string Number => Model.Number;

        /// <summary>
        /// When lp is given it is written into the model's Priority before any property reads it,
        /// so both the card and the column show lp instead of the stored priority.
        /// </summary>
        public EventsPriorityItemVM(EventsVM parent, EventListItemModel model, int? lp = null) :
            base(parent, model)
        {
            if (lp != null)
                Model.Priority = lp.Value;
        }

        [UIListColumn(9, AutoSize = false, Size = 100)]
        [UILayout(2, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(SecondaryColor))]
        public string Description => Model.Description.EllipsisTo(256);

        /// <summary>
        /// Mobile shows only hours and minutes; other platforms use the full date and time, the
        /// same pattern as the Start column.
        /// </summary>
        public string StartEndFormat => VendoAppPlatform.Current.IsMobile ? "HH:mm" : "yyyy-MM-dd HH:mm";
    }
}
