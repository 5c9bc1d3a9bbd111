/*
 * Adapts one EventListItemModel into a list row that has two shapes: desktop grid columns
 * (UIListColumn) and a mobile card grid (UILayout row and column positions), with UISupportedOn
 * choosing which properties each platform shows. Every property reads the shared Model held by the
 * base class, so the row stores nothing of its own. Group and Header both read the parent filter's
 * GroupByColumn, so that the mobile header leaves out whatever value the list is already grouped
 * by.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.UI.EntityUI;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventListItemVM : EventListItemBaseVM
    {
        /// <summary>
        /// Builds the date in yyyy-MM-dd form, two spaces, then the weekday name from the current
        /// culture with each word capitalised by ToTitleCase, since some cultures give day names in
        /// lower case; .Date drops the time part.
        /// </summary>
        private string FormattedStartDate
            => string.Format("{0:yyyy-MM-dd}  {1}", Model.Start.Date, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Model.Start.Date.ToString("dddd")));

        private string FormattedCreatedAtDate
            => string.Format("{0:yyyy-MM-dd}  {1}", Model.CreatedAt.Date, CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Model.CreatedAt.Date.ToString("dddd")));

        public string MobileStartEndFormat => "HH:mm";

        [UIListColumn(23, GroupIndex = 0, Size = 100)]
        [DisplayName("Grupa")]
        public string Group => ParentFilter?.GroupByColumn switch
        {
            EventsGroupByColumn.OwnerName => Model.OwnerName,
            EventsGroupByColumn.StartDate => FormattedStartDate,
            EventsGroupByColumn.CreatedAt => FormattedCreatedAtDate,
            _ => null,
        };

        [UILayout(0, 0, ColumnSpan = 3)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        [DisplayName("Nagłówek")]
        public virtual string Header => ParentFilter?.GroupByColumn == EventsGroupByColumn.StartDate
            ? Model.OwnerName
            : (ParentFilter?.GroupByColumn == EventsGroupByColumn.OwnerName
                ? FormattedStartDate
                : Model.OwnerName + " " + FormattedStartDate);

        [UILayout(1, 0, ColumnSizeMode = SizeMode.Constant, ColumnSize = 43)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public virtual string StartMobile => Model.Start.ToString(MobileStartEndFormat);

        [UILayout(2, 0, ColumnSizeMode = SizeMode.Constant, ColumnSize = 43)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public virtual string EndMobile => Model.End.ToString(MobileStartEndFormat);

        [DisplayName("Numer")]
        [UIListColumn(74, Size = 70)]
        [UILayout(3, 0, ColumnSpan = 3)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        public string Number => Model.Number;

        [DisplayName("Data utworzenia")]
        [UIListColumn(80, Size = 80)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        public DateTime CreatedAt => Model.CreatedAt;

        [UILayout(1, 1, ColumnSizeMode = SizeMode.Constant, ColumnSize = 16, Alignment = UILayoutAlignment.Center)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public virtual string Separator1 => "|";

        [UIListColumn(89, Size = 200)]
        [UILayout(1, 2, ColumnSizeMode = SizeMode.Expand)]
        [UIStyle(FontProperty = "BoldFont", ColorProperty = "PrimaryColor")]
        [DisplayName("Temat")]
        public virtual string Subject => Model.Subject.EllipsisTo(256);

        [UILayout(2, 1, ColumnSizeMode = SizeMode.Constant, ColumnSize = 16, Alignment = UILayoutAlignment.Center)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        public virtual string Separator2 => "|";

        /// <summary>
        /// Excluded on mobile, where StartMobile and EndMobile in the card layout take its place.
        /// </summary>
        [DisplayName("Od")]
        [UIListColumn(101, Alignment = UIAlignment.Right, Size = 80, Format = "yyyy-MM-dd HH:mm")]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile, Except = true)]
        public virtual DateTime Start => Model.Start;

        [DisplayName("Kod klienta")]
        [UIListColumn(107, Size = 100, LinkProperty = nameof(ClientLink))]
        [UILayout(2, 2, ColumnSizeMode = SizeMode.Expand)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        public virtual string Client => Model.ClientCode;
        /// <summary>
        /// The Client column refers to this property by name through LinkProperty, so renaming it
        /// breaks the client link.
        /// </summary>
        public IRecordInfo ClientLink => Model.ClientLink;

        [UIListColumn(114, Order = 7, AutoSize = false, Size = 100)]
        [UILayout(4, 0, ColumnSpan = 3)]        
        [UIStyle(ColorProperty = "SecondaryColor")]
        [DisplayName("Opis")]
        public string Description => Model.Description.EllipsisTo(256);

        /// <summary>
        /// Adds no state; the base constructor keeps the parent and the model that every property
        /// reads.
        /// </summary>
        public EventListItemVM(EventsVM parent, EventListItemModel model)
            : base(parent, model)
        {
        }

        /// <summary>
        /// On mobile only the time is shown; on desktop the format matches the Start column's
        /// Format.
        /// </summary>
        public string StartEndFormat => VendoAppPlatform.Current.IsMobile
            ? "HH:mm"
            : "yyyy-MM-dd HH:mm";
    }
}
