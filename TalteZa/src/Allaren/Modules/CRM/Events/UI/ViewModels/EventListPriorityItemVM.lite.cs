/*
 * Row for a priority-ordered event list. The priority appears as a large mobile cell spanning
 * three layout rows and as a narrow "LP" grid column, next to the start, subject, creator, client
 * and description. The caller can pass a position number that overwrites the model's priority, so
 * the numbering comes from whoever builds the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.UI.EntityUI;
using Allaren.Utils;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventListPriorityItemVM : EventListItemBaseVM
    {
        [UILayout(0, 0, RowSpan = 3, ColumnSizeMode = SizeMode.Constant, ColumnSize = 43, Alignment = UILayoutAlignment.Center)]
        [UIStyle(Font = "@headline", ColorProperty = "SecondaryColor")]
        [UISupportedOn(UIPlatformKind.Mobile)]
        [DisplayName("Priorytet")]
        public string Priority => Model.Priority == 0 ? "---" : Model.Priority.ToString();

        [UIListColumn(21, Alignment = UIAlignment.Right, AutoSize = false, Size = 25, Order = 0)]
        [DisplayName("LP")]
        public int? PriorityColumn => Model.Priority == 0
                                          ? null
                                          : Model.Priority;

        [UIListColumn(26, AutoSize = false, Size = 100, Format = "yyyy-MM-dd HH:mm")]
        [UILayout(0, 1)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [DisplayName("Od")]
        public DateTime Start => Model.Start;

        [UIListColumn(33, Size = 200)]
        [UILayout(1, 1, ColumnSpan = 2)]
        [UIStyle(FontProperty = "BoldFont", ColorProperty = "PrimaryColor")]
        [DisplayName("Temat")]
        public string Subject => Model.Subject.EllipsisTo(256);

        [DisplayName("Zlecający")]
        [UIListColumn(40, Size = 90)]
        public string CreatorName => Model.CreatorName;

        [DisplayName("Kod klienta")]
        [UIListColumn(44, Size = 100)]
        [UILayout(0, 2, Alignment = UILayoutAlignment.Right)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        public string Client => Model.ClientCode;
        /// <summary>
        /// Builds the link from the client id with the Klient record type, instead of using a link
        /// supplied by the model.
        /// </summary>
        public IRecordInfo ClientLink => RecordInfo.Create(Allaren.API.DTO.TypDanychRekordu.Klient, Model.ClientId);

        public EventListPriorityItemVM(EventsVM parent, EventListItemModel model, int? lp = null)
            : base(parent, model)
        {
            // Writes into the shared Model object itself, so anything else holding that model sees
            // the new priority. Passing 0 makes the row display as having no priority.
            if (lp.HasValue) Model.Priority = lp.Value;
        }

        [UIListColumn(10, AutoSize = false, Size = 100)]
        [UILayout(2, 1, ColumnSpan = 2)]
        [UIStyle(ColorProperty = "SecondaryColor")]
        [DisplayName("Opis")]
        public string Description => Model.Description.EllipsisTo(256);

        public string StartEndFormat => VendoAppPlatform.Current.IsMobile
            ? "HH:mm"
            : "yyyy-MM-dd HH:mm";
    }
}
