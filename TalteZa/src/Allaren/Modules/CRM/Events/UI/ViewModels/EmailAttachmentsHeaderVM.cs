/*
 * Shows an email's attachments as a row of clickable texts and turns clicks into UI actions.
 * GetTypeDescriptor builds properties dynamically: at most two attachment names, then a "N więcej"
 * entry. Each text links to a property returning an AttachmentProxy. Resolve opens the proxied
 * attachment, or raises ShowMore when the proxy holds null, which marks the "more" entry.
 */
using System;
using System.Collections.Generic;

using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Components;
using Allaren.Modules.Media.Data.Entities;
using Allaren.UI.EntityUI;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

public class EmailAttachmentsHeaderVM : ICustomTypeDescriptorProvider, ILinkResolver
{
    #region Members
    private readonly EmailAttachment[] _attachments;
    #endregion

    #region Events

    public event EventHandler ShowMore;
    #endregion

    #region ICustomTypeDescriptionProvider

    public ITypeDescriptor GetTypeDescriptor()
    {
        var builder = new TypeDescriptorBuilder(typeof(EmailAttachmentsHeaderVM));

        var index = 0;
        const int singleCount = 2;

        // Example with 5 attachments: leftCount is 3, indexes 0 and 1 show names, index 2 shows "3
        // więcej", then the loop stops. With 3 attachments the third slot shows "1 więcej" instead
        // of its name, and with 2 or fewer every name is shown.
        foreach (var _ in _attachments)
        {
            var internalIndex = index;
            var leftCount = _attachments.Length - singleCount;
            // This per-iteration local is what both lambdas capture, so each pair of properties
            // keeps its own attachment, or null for the "more" entry.
            var currentAttachment = internalIndex == singleCount && leftCount > 0 ? null : _;

            // Each read creates a new proxy, and Resolve recognises it by type.
            builder.Properties.Add(DelegatePropertyDescriptor.Create($"attachment_link_{index}", (EmailAttachmentsHeaderVM _) => new AttachmentProxy { Attachment = currentAttachment }, null, new List<Attribute>()));
            builder.Properties.Add(new DelegatePropertyDescriptor(typeof(EmailAttachmentsHeaderVM), typeof(string), $"attachment_{index}", _x => currentAttachment?.Name ?? $"{leftCount} więcej", null,
                new List<Attribute>
                {
                    new UILayoutAttribute(118)
                    , new UILabelAttribute(false)
                    , new UITextAttribute()
                    , new UILinkAttribute {LinkProperty = $"attachment_link_{index}"}
                }));

            index++;

            // Stopping after the third entry caps the descriptor at three text and link pairs.
            if (internalIndex == singleCount)
                break;
        }

        return builder.Create();
    }
    #endregion

    #region Constructor

    public EmailAttachmentsHeaderVM(EmailAttachment[] attachments)
    {
        // An empty array is accepted and produces a descriptor with no properties.
        AllarenGuard.ArgumentNotNull(attachments, nameof(attachments));
        _attachments = attachments;
    }
    #endregion

    #region ILinkResolver

    public UIAction Resolve(object link)
    {
        // Links that are not this view model's proxies are left for other resolvers by returning
        // null.
        if (link is not AttachmentProxy attachmentProxy)
            return null;

        return new UIAction(async () =>
        {
            if (attachmentProxy.Attachment == null)
                return UICommand.Action(() => ShowMore?.Invoke(this, EventArgs.Empty));

            // The email attachment is copied into a new media Attachment for display, and the
            // result is passed on only when it is an IUICommandResult.
            return await AllarenEntityUIManager.ShowAsync(new Attachment
            {
                Content = attachmentProxy.Attachment.Content,
                Name = attachmentProxy.Attachment.Name
            }) is IUICommandResult res ? res : null;
        });
    }
    #endregion
}

public class AttachmentProxy
{
    public EmailAttachment Attachment { get; set; }
}
