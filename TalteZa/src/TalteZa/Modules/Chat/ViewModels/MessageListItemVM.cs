using System;
using TalteZa.Models.Chat;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// One message of a conversation, as <see cref="ChatHtmlSource{TItemModel}"/> lays it out.
    /// </summary>
    public class MessageListItemVM : ListItemVM<MessageListItemModel>
    {
        public override int Id => Model.Id;

        public DateTime SendingDate => Model.SendingDate;

        public string SenderName => Model.SenderName;

        public string Content => Model.Content;

        public bool IsOutgoing => Model.IsOutgoing;

        public MessageListItemVM(MessageListItemModel model) : base(model)
        {
        }
    }
}
