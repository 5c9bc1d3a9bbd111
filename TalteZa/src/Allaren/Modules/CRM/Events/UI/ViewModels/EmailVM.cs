/*
 * Read-only view of one Mail. SetInitializationParameters must store Model before InitializeAsync,
 * which loads the attachments by Model.Id. Address and subject texts are cut to 200 characters
 * with EllipsisTo. The CanRead flags hide empty copy rows and the attachments row. Attachments
 * builds the header view model lazily and re-raises its ShowMore as CallShowMoreAttachments.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.Media.Data.Entities;
using Allaren.Modules.Media.Data.Repositories;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

[UIViewTemplate(HasLabelDefault = false, VerticalFillDefault = true)]
[UIController]
public class EmailVM : TalteZaVM, IInitializeAsync, IInitializeAsyncWithInitialParameters
{
    #region Members
    public EmailAttachment[] _attachments;
    public EmailAttachmentsHeaderVM _attachmentsVM;
    #endregion

    #region Properties

    public Mail Model { get; private set; }

    [DisplayName("Od")]
    [UILayout(31)]
    public string FromAddressName => Model.FromAddressName?.EllipsisTo(200);

    [DisplayName("Do")]
    [UILayout(35)]
    public string ToAddressName => Model.ToAddressName?.EllipsisTo(200);

    [DisplayName("DW")]
    [UILayout(39)]
    public string CopyToAddressName => Model.CopyToAddressName?.EllipsisTo(200);

    public bool CopyToAddressNameCanRead => !string.IsNullOrEmpty(Model.CopyToAddressName);

    [DisplayName("Ukryte DW")]
    [UILayout(44)]
    public string HiddenCopyToAddressName => Model.HiddenCopyToAddressName?.EllipsisTo(200);

    /// <summary>
    /// Hidden copy recipients are shown only for mail that is not Inbox and only when the value is
    /// non-empty.
    /// </summary>
    public bool HiddenCopyToAddressNameCanRead => Model.MailType != TalteZa.Entities.EMailType.Inbox && !string.IsNullOrEmpty(Model.HiddenCopyToAddressName);

    [DisplayName("Temat")]
    [UILayout(49)]
    public string Subject => Model.Topic?.EllipsisTo(200);

    [UILayout(52)]
    [UILabel(false)]
    [DisplayName("Załączniki")]
    public EmailAttachmentsHeaderVM Attachments
    {
        get
        {
            // The header is built once, from whatever _attachments holds at the first read, and
            // later reloads of _attachments do not reach the cached instance.
            if (_attachmentsVM == null)
            {
                _attachmentsVM = new EmailAttachmentsHeaderVM(_attachments);
                // The event is forwarded with this view model as sender, so listeners do not need
                // to know the header type.
                _attachmentsVM.ShowMore += (s, e) => CallShowMoreAttachments?.Invoke(this, e);
            }

            return _attachmentsVM;
        }
    }
    /// <summary>
    /// Comparing with true makes both a null and an empty array count as no attachments.
    /// </summary>
    public bool AttachmentsCanRead => _attachments?.Any() == true;

    [UILayout(70)]
    [UIHtml]
    [UILabel(Show = false)]
    public string Content => Model.HtmlContent;
    #endregion

    #region Events
    public event EventHandler CallShowMoreAttachments;
    #endregion

    #region Initialization

    public async Task InitializeAsync()
    {
        // A null result from List leaves _attachments null, and Model.Id requires
        // SetInitializationParameters to have run first.
        _attachments = (await AllarenUnitOfWork.Instance.GetRepository<IEmailAttachmentRepository>().List(Model.Id))?.Cast<EmailAttachment>().ToArray();
    }

    public bool ParametersInitializationDone { get; private set; }
    public void SetInitializationParameters(Mail model)
    {
        Model = model;
        ParametersInitializationDone = true;
    }
    #endregion
}
