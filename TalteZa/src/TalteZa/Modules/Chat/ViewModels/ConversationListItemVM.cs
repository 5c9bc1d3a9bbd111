/*
 * Wraps one conversation row so its id, display name, name and last message date are read straight
 * from the model, with name and date as the first two list columns.
 */
using System;
using TalteZa.Models.Chat;
using Allaren.UI.ViewModels;

namespace TalteZa.Modules.Chat.ViewModels
{
    /// <summary>
    /// One conversation of the list of conversations (<see cref="ConversationsVM"/>).
    /// </summary>
    public class ConversationListItemVM : ListItemVM<ConversationListItemModel>
    {
        public override int Id => Model.Id;

        public override string DisplayName => Model.Name;

        [UILayout(0, 0), UIListColumn(0)]
        public string Name => Model.Name;

        [UILayout(1, 0), UIListColumn(1)]
        public DateTime LastMessageDate => Model.LastMessageDate;

        public ConversationListItemVM(ConversationListItemModel model) : base(model)
        {
        }
    }
}
