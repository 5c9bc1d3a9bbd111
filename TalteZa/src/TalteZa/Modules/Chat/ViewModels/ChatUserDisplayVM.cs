using TalteZa.Models.Chat;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// A user one can talk to: <see cref="DisplayVM.Key"/> is the employee's id.
    /// </summary>
    public class ChatUserDisplayVM : DisplayVM
    {
        public ChatUserListItemModel Model { get; }

        public ChatUserDisplayVM(ChatUserListItemModel model) : base(model.Id, model.Name)
        {
            Model = model;
        }
    }
}
