using TalteZa.Data;
using TalteZa.Models.Chat;
using TalteZa.Modules.Chat.Controllers;
using Allaren.Collections.ObjectModel;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// The user's conversations; entering one opens its chat (<see cref="ChatUIManager"/>).
    /// </summary>
    [UIController(typeof(ConversationsController))]
    public class ConversationsVM : ListVM, IRefreshableViewModel
    {
        /// <summary>The list of conversations created last (the one the app shows).</summary>
        public static ConversationsVM Current { get; private set; }

        public ConversationsVM() : base(true)
        {
            Current = this;
            Items = new ReportSource<ConversationListItemModel, ConversationListItemVM>(x => UnitOfWork.Instance.ConversationRepository.GetList(x),
                x => new ConversationListItemVM(x), 100);
            EnterAction = () => ChatUIManager.Show((FocusedItem as ConversationListItemVM)?.Model?.Model);
        }

        public override string ToString()
        {
            return "Rozmowy";
        }
    }
}
