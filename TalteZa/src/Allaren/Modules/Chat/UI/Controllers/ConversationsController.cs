/*
 * Opens a chat with employees picked in a select dialog. If an existing conversation has the same
 * members it is reused; otherwise an unsaved conversation is built from the selected keys. AddNew
 * runs the flow in order: dialog, lookup through FindConversationByMembers, chat window, then a
 * refresh of the list. The lookup drops the current profile's user id on both sides, so the match
 * compares only the other members as sorted id arrays.
 */
using System.Linq;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Core;
using Allaren.Data;
using Allaren.Framework;
using Allaren.Modules.Chat.Data.Entities;
using Allaren.Modules.Chat.Data.Repositories;
using Allaren.Modules.Chat.UI.ViewModels;
using Allaren.Modules.Profiles.Logic;
using Allaren.UI;
using Allaren.UI.Controllers;
using Allaren.UI.Properties;

namespace Allaren.Modules.Chat.UI.Controllers
{
    public class ConversationsController
    {
        [UICommand(section: UICommandSection.Main, order: 21)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Users))]
        [System.ComponentModel.DisplayName("Pracownicy")]
        public async Task AddNew(ConversationsVM vm)
        {
            var selectedVM = await AllarenUIManager.ShowSelectDialogAsync(await AllarenAsyncClassFactory.Create<ChatUsersVM>(), null);
            if (selectedVM == null)
                return;

            // Each selected key is unboxed to int here, so a key of any other type makes the cast
            // throw.
            var conversation = await FindConversationByMembers(selectedVM.SelectedFocusedItems.Select(s => s.Key).Cast<int>().ToArray());
            if (conversation == null)
            {
                // With no match the conversation has no Id and holds only the selected members;
                // the current user is not added at this point.
                conversation = new TalteZa.Entities.Conversation
                {
                    Members = selectedVM.SelectedFocusedItems.Select(s => new TalteZa.Entities.ConversationMember() { Id = (int)s.Key }).ToArray()
                };
            }

            await AllarenUIManager.ShowWindowAsync(new ChatVM { Conversation = conversation });

            vm.Refresh();
        }
        internal static async Task<TalteZa.Entities.Conversation> FindConversationByMembers(int[] membersIds)
        {
            var list = (await AllarenUnitOfWork.Instance.GetRepository<IConversationRepository>().GetList().GetPreparedList());
            // Example: ids {7,3,5} with current user 5 give [3,7]. A conversation with members
            // {5,3,7} also gives [3,7] and matches, while {3,7,9} gives [3,7,9] and does not.
            var orderedMemberIds = membersIds.Where(s => s != ProfileManager.Instance.Profile.AllarenUserID).OrderBy(x => x).ToArray();
            foreach (var c in list)
            {
                var cOrderedMembers = c.Model.Members.Select(s => s.Id).Where(s => s != ProfileManager.Instance.Profile.AllarenUserID).OrderBy(x => x).ToArray();

                // The first match in list order wins, and the returned entity copies only the
                // member ids.
                if (cOrderedMembers.SequenceEqual(orderedMemberIds))
                    return new TalteZa.Entities.Conversation { Id = c.Id, Members = c.Model.Members.Select(s=> new ConversationMember() { Id = s.Id }).ToArray() };
            }
            return null;
        }

        /// <summary>
        /// The refresh command is always hidden for this list.
        /// </summary>
        public IUICommandStatus CanRefresh() => UICommandStatus.UnavailableHidden;
    }
}
