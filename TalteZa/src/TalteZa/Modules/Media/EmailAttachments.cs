/*
 * Lists the attachments of one CRM email and opens a chosen one as an attachment card. The report
 * source asks the online API for that email, requesting only its attachment field. It maps each
 * attachment to a model holding name and content, and wraps each model in a list item view model.
 * Pressing Enter turns the focused item's model into a file-type Attachment entity and shows its
 * card.
 */
using System.Linq;
using Vendo.API.DTO;
using Allaren.Collections.ObjectModel;
using TalteZa.Modules.Documents.Logic;
using TalteZa.UI.Controllers;
using Allaren.Logic;
using Allaren.UI.Attributes;
using Allaren.UI.ViewModels;
using ELMEVEX.Utils;
using TalteZa.Entities;
using static System.Globalization.CultureInfo;
using Vendo.API.DTO.Media;
using TalteZa.Models.Media;
using Vendo.API.DTO.CRM;
using Xamarin.Forms.Internals;

namespace TalteZa.Modules.Media;

public class EmailAttachmentsController : ListController { }

[UIController(typeof(EmailAttachmentsController))]
public class EmailAttachmentsVM : ListVM
{
    public EmailAttachmentsVM(int emailId) : base(online: true)
    {
        this.Items = new ReportSource<EmailAttachmentListItemModel, EmailAttachmentListItemVM>(x =>
        {
            var api = ProfileManager.Instance.Api;
            // Only the first email returned for the single requested id is used.
            var result = api.VendoUserContext.CRMMail.Lista(
                new MailZapytanieDTO
                {
                    MaileID = new int[] { emailId },
                    ZwracanePola = new string[] {"Zalaczniki"}
                }, null).FirstOrDefault();
            // A missing email or missing attachment data gives null, not an empty list.
            if (result == null) return null;
            if (result.Zalaczniki == null) return null;
            return result.Zalaczniki.Select(a => new EmailAttachmentListItemModel()
            {
                Name = a.Nazwa,
                Content = a.Zawartosc
            }).ToList();
        },
        x => new EmailAttachmentListItemVM(x));
        EnterAction = () => 
        {
            var obj = (FocusedItem as EmailAttachmentListItemVM).Model;
            var att = new Attachment()
            {
                Name = obj.Name,
                EType = ZalacznikTyp.kPlik,
                Content = obj.Content
            };
            // The card's callback goes through WhenNotNull with Refresh so the list can reload
            // afterwards.
            CardManager.ShowAttachmentCard(att, x => x.WhenNotNull(Refresh));
        };
    }
}

public class EmailAttachmentListItemVM : ListItemVM
{
    public EmailAttachmentListItemModel Model { get; }
    public override int Id { get; }
    public override string DisplayName { get; }

    [UILayout()]
    public string Name => this.Model.Name;
    public string Content => this.Model.Content;
    public EmailAttachmentListItemVM(EmailAttachmentListItemModel model)
    {
        this.Model = model;
    }
}
