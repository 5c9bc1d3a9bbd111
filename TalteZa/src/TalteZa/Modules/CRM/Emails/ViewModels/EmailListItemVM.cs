/*
 * List row for an e-mail event laid out as a grid. The start date is split into a day-month cell
 * and a year cell, each followed by a fixed 16-unit bar, and then come the subject in bold and a
 * name. Row identity and display name come from the wrapped list model, and IEntityContainer
 * exposes the event entity to controllers.
 */
using System.ComponentModel;
using TalteZa.Entities;
using TalteZa.Models.CRM;
using TalteZa.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI;
using Vendo.Entities;

namespace TalteZa.Modules.CRM.Emails.ViewModels
{
    [UIController]
    public class EmailListItemVM : Allaren.UI.ViewModels.ListItemVM, IEntityContainer<Event>
    {
        public EmailListItemModel Model { get; }
        Event IEntityContainer<Event>.Model => Model.Model;
        public override int Id => Model.Id;
        public override string DisplayName => Name;

        [DisplayName("Data"), UIListColumn(0), UILayout(0, 0, HorizontalOptions = LayoutOptions.End, ColumnSizeMode = SizeMode.AutoSize)]
        public string Start => Model.Start.ToString("dd-MM");
        [UILayout(0, 1, HorizontalOptions = LayoutOptions.End, ColumnSizeMode = SizeMode.Fixed, ColumnSize = 16), UIStyle(Color = "@secondary-text")]
        public string Separator1 => "|";
        [DisplayName("Rok"), UIListColumn(1), UILayout(1, 0, HorizontalOptions = LayoutOptions.End, ColumnSizeMode = SizeMode.AutoSize)]
        public string StartYear => Model.Start.ToString("yyyy");
        [UILayout(1, 1, HorizontalOptions = LayoutOptions.End, ColumnSizeMode = SizeMode.Fixed, ColumnSize = 16), UIStyle(Color = "@secondary-text")]
        public string Separator2 => "|";

        [DisplayName("Temat"), UIListColumn(2), UILayout(0, 2), UIStyle(FontProperty = "BoldFont")]
        public string Subject => Model.Subject;

        [DisplayName("Nazwa"), UIListColumn(3), UILayout(1, 2)]
        public string Name => string.IsNullOrEmpty(Model.ClientName) ? Model.Number : Model.ClientName;

        public EmailListItemVM(EmailListItemModel model)
        {
            this.Model = model;
        }
    }
}
