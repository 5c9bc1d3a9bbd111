/*
 * Row view models for the events list in its layouts. EventsItemVM is the calendar row. Its header
 * and group text depend on the parent filter's grouping column, so the value used as the group
 * heading is not repeated in the header. The hidden-employee and client variants change the header
 * and grouping. EventsPriorityItemVM is the priority layout, which can also overwrite the model's
 * priority with a running number handed in by the list.
 */
using System;
using System.ComponentModel;

using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.Data;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using TalteZa.Modules.Media;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.API.DTO;
using TalteZa.Entities;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    public class EventsItemVM : EventsItemBaseVM
    {
        private string FormattedStartDate
        {
            get
            {
                // Gives the start date as yyyy-MM-dd, two spaces, then the weekday name with
                // initial capitals in the current culture.
                return string.Format("{0:yyyy-MM-dd}  {1}", Model.Start.Date,
                    System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Model.Start.Date.ToString("dddd")));
            }
        }

        public string Group
        {
            get
            {
                // With no parent filter or no grouping column there is no group, so rows are not
                // grouped.
                if (this.ParentFilter?.GroupByColumn == null)
                {
                    return null;
                }

                switch(this.ParentFilter?.GroupByColumn)
                {
                    case Models.CRM.EventsGroupByColumn.OwnerName:
                        return Model.OwnerName;

                    case Models.CRM.EventsGroupByColumn.StartDate:
                        return FormattedStartDate;

                    default: return null;
                }
            }
        }

        #region UI - Item

        [UIListColumn]
        [UILayout(row: 0, column: 0, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public virtual string Header
        {
            get
            {
                // When rows are grouped by date, the header shows only the owner. When grouped by
                // owner, it shows only the date. Without grouping it shows both, joined by a
                // space.
                if (ParentFilter?.GroupByColumn == Models.CRM.EventsGroupByColumn.StartDate)
                {
                    return Model.OwnerName;
                }
                if (ParentFilter?.GroupByColumn == Models.CRM.EventsGroupByColumn.OwnerName)
                {
                    return FormattedStartDate;
                }

                return Model.OwnerName + " " + FormattedStartDate;
            }
        }


        [UIListColumn]
        [UILayout(row: 1, column: 0, ColumnSizeMode = SizeMode.Content, ColumnSize = 43)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Start => Model.Start.ToString("HH:mm");

        [UILayout(row: 1, column: 1, HorizontalOptions = LayoutOptions.Center, ColumnSizeMode = SizeMode.Content, ColumnSize = 16)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Separator1 => "|";

        [UIListColumn]
        [UILayout(row: 1, column: 2, ColumnSizeMode = SizeMode.AutoSize)]
        [UIStyle(FontProperty = nameof(AppFonts.BoldFont), ColorProperty = nameof(AppColors.PrimaryColor))]
        public string Subject => Model.Subject;


        [UIListColumn]
        [UILayout(row: 2, column: 0, ColumnSizeMode = SizeMode.Content, ColumnSize = 43)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string End => Model.End.ToString("HH:mm");

        [UILayout(row: 2, column: 1, HorizontalOptions = LayoutOptions.Center, ColumnSizeMode = SizeMode.Content, ColumnSize = 16)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Separator2 => "|";

        [UIListColumn]
        [UILayout(row: 2, column: 2, ColumnSizeMode = SizeMode.AutoSize)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string ClientName => Model.ClientName;


        [UIListColumn]
        [UILayout(row: 3, column: 0, ColumnSpan = 3)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Description => Model.Description;


        #endregion

        public EventsItemVM(EventsVM parent, Models.CRM.EventListItemModel model) : base(parent, model)
        {
        }
    }

    /// <summary>
    /// Calendar row whose header is a get-only auto-property with no assignment, so it is null. It
    /// is also marked non-browsable, which leaves the employee/date line out of the row.
    /// </summary>
    public class EventsItemWithHiddenEmployeeVM : EventsItemVM
    {
        [UIBrowsable(false)]
        public override string Header { get; }

        public EventsItemWithHiddenEmployeeVM(EventsVM parent, Models.CRM.EventListItemModel model) : base(parent, model)
        {
        }
    }

    public class EventsClientItemVM : EventsItemVM
    {
        /// <summary>
        /// Always groups by date, using the culture's weekday name without title-casing. This Group
        /// is declared anew rather than overridden, so callers typed as EventsItemVM read the base
        /// version.
        /// </summary>
        public string Group => Model.Start.Date.ToString("yyyy-MM-dd  dddd");

        public EventsClientItemVM(EventsVM parent, Models.CRM.EventListItemModel model) : base(parent, model)
        {
        }
    }

    public class EventsPriorityItemVM : EventsItemBaseVM
    {
        #region UI - Item

        [UIListColumn]
        [UILayout(row: 0, column: 0, RowSpan = 3, ColumnSizeMode = SizeMode.Content, ColumnSize = 43, VerticalOptions = LayoutOptions.Center)]
        [UIStyle(Font = "@headline", ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Priority
        {
            get
            {
                // Priority 0 is shown as "---", not as a number.
                if (Model.Priority == 0)
                {
                    return "---";
                }

                return Model.Priority.ToString();
            }
        }

        [UIListColumn]
        [UILayout(row: 0, column: 1)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public DateTime Start => Model.Start;

        [UIListColumn]
        [UILayout(row: 0, column: 2, HorizontalOptions = LayoutOptions.End)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Client => Model.ClientName;


        [UIListColumn]
        [UILayout(row: 1, column: 1, ColumnSpan = 2)]
        [UIStyle(FontProperty = nameof(AppFonts.BoldFont), ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Subject => Model.Subject;


        [UIListColumn]
        [UILayout(row: 2, column: 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = nameof(AppColors.SecondaryColor))]
        public string Description => Model.Description;

        #endregion


        public EventsPriorityItemVM(EventsVM parent, Models.CRM.EventListItemModel model, int? lp = null) : base(parent, model)
        {
            // A running number, when given, is written into the shared model's Priority, replacing
            // the value loaded from the repository.
            if (lp != null)
            {
                Model.Priority = (int)lp;
            }
        }
    }
}
