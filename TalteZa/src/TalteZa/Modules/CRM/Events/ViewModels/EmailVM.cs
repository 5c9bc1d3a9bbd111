namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using TalteZa.UI.ViewModels;
    using TalteZa.Entities;
    using TalteZa.UI.Controllers;
    using Resources;
    using ELMEVEX.UI;
    using ELMEVEX.UI.Attributes;

    [UIViewTemplate(HasLabelDefault = false, VerticalFillDefault = true)]
    [UIController]
    public class EmailVM : TalteZaVM
    {
        public Mail Model { get; }

        [UILayout]
        [UIWebSource]
        [UILabel(Show = false)]
        public string Content
        {
            get
            {
                return this.Model.HtmlContent;
            }
            set
            {
                // This is here because of editability of page - cause wysiwyg can only be present in editable page
            }
        }

        public EmailVM(Mail model)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(model, nameof(model));

            this.Model = model;
        }
    }
}
