/*
 * Navigation actions that choose which conversation a ChatVM shows. AddNew either reuses an
 * existing conversation with the same members or builds an unsaved one. AddChannel and
 * EditConversation run a dialog once chat initializes, then reload the conversation from the
 * repository. Each path that changes vm.Conversation then calls CallPropertyChanged so the view
 * updates. Refresh is offered only when chat is checked on demand, and the conversations icon
 * turns red while any conversation is unread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.UI.Controllers;
using Allaren.UI;
using VPhone.ViewModels.Chat;

namespace TalteZa.Modules.Chat.Controllers
{

    [UINavigationMenu(nameof(ShowConversations), nameof(AddNew), nameof(AddChannel), nameof(EditConversation))]
  public class ChatController: TalteZaBaseController
  {
    /// <summary>
    /// Read from AppContext on every access, not cached.
    /// </summary>
    private Services.ChatDataManager ChatDataManager => AppContext.Chat.ChatDataManager;

    [UIIcon(typeof(AppIcons), nameof(AppIcons.GroupAdd))]
    public void AddNew(ChatVM vm)
    {
      VendoUIManager.ShowSelectDialog(new ChatUsersVM(), x =>
      {
        // A null result skips the update and leaves the shown conversation unchanged.
        if (x != null)
        {
          // The Cast<int> step requires each selected key to be a boxed int.
          Conversation conv = FindConversatioByMembers(x.SelectedFocusedItems.Select((s) => ((ChatUserDisplayVM)s).Key).Cast<int>().ToArray());
          // A conversation built here has no Id set, so it keeps Id 0, which EditConversation
          // treats as not editable.
          vm.Conversation = conv ?? new Conversation() { Members = x.SelectedFocusedItems.Select((s) => new ConversationMember() { Id = (int)(object)((ChatUserDisplayVM)s).Key }).ToArray() };
          vm.CallPropertyChanged();
        }
      });
    }

    /// <summary>A new channel, a titled conversation of the chosen active users (<see cref="ChatConversationVM"/>); the chat shows it once saved (its Ok command saves it).</summary>
    [UIIcon(typeof(AppIcons), nameof(AppIcons.GroupAdd))]
    [System.ComponentModel.DisplayName("Nowy kanał")]
    public async Task AddChannel(ChatVM vm)
    {
      // If chat cannot be initialized, no dialog is shown.
      if (!await Allaren.Modules.Chat.UI.ChatManager.TryInitializeChat())
        return;
      var channel = new ChatConversationVM(VendoAppContext.Chat.Room.ActiveIdentities, true);
      await VendoUIManager.ShowDialogAsync(channel);
      // If the dialog set no id, the shown conversation is left as it was.
      if (channel.ConversationId != null)
        ShowConversation(vm, channel.ConversationId.Value);
    }

    /// <summary>The title and members of the shown conversation (<see cref="ChatConversationVM"/>).</summary>
    [UIIcon(typeof(AppIcons), nameof(AppIcons.Edit))]
    [System.ComponentModel.DisplayName("Edytuj konwersację")]
    public async Task EditConversation(ChatVM vm)
    {
      // Chat initialization is attempted only for a conversation with a nonzero Id.
      if (vm.Conversation == null || vm.Conversation.Id == 0 || !await Allaren.Modules.Chat.UI.ChatManager.TryInitializeChat())
        return;
      var conversation = await Allaren.Modules.Chat.UI.ChatManager.GetConversation(vm.Conversation.Id);
      if (conversation == null)
        return;
      await VendoUIManager.ShowDialogAsync(new ChatConversationVM(conversation));
      // The conversation is reloaded whether or not the dialog saved changes.
      ShowConversation(vm, conversation.Id);
    }

    private static void ShowConversation(ChatVM vm, int conversationId)
    {
      vm.Conversation = UnitOfWork.Instance.ConversationRepository.Get(conversationId);
      vm.CallPropertyChanged();
    }

    [ELMEVEX.UI.Attributes.UIAction(ImageMethod = nameof(GetShowFilterImage))]
    public void ShowConversations(ChatVM vm)
    {
      ConversationsVM select = new ConversationsVM();

      // Enter closes the dialog with a true result, so the callback below runs.
      select.EnterAction = () => { VendoUIManager.Close(select, true); };
      VendoUIManager.ShowSelectDialog(select, x =>
      {
        // With no focused item the conversation is kept, but the property change is still raised.
        if (x?.FocusedItem != null)
          vm.Conversation = (select.FocusedItem as ConversationListItemVM)?.Model?.Model;
        vm.CallPropertyChanged();
      });
    }

    [ELMEVEX.UI.Attributes.UIAction]
    [UIIcon(typeof(AppIcons), nameof(AppIcons.Refresh))]
    [System.ComponentModel.DisplayName("Odśwież")]
    public void Refresh(ChatVM vm)
    {
      vm.Refresh();
    }

    public IUICommandStatus CanRefresh(ChatVM vm)
    {
      // The first setting alone is enough. The second also needs a slow or unstable API
      // connection. Otherwise the command is hidden.
      if (Data.Settings.CentralSettingsManager.CheckChatOnlyOnDemand)
        return UICommandStatus.AvailableStatus;
      else if (Data.Settings.CentralSettingsManager.CheckChatOnlyOnDemandForSlowConnection && AppContext.IsApiConnectionSlowOrUnstable)
        return UICommandStatus.AvailableStatus;
      return UICommandStatus.UnavailableHiddenStatus;
    }

    public ELMEVEX.Drawing.IconWithColor GetShowFilterImage(ChatVM vm)
    {
      if (ChatDataManager.UnreadConversations.Count > 0)
        return AppIcons.Group.Color(AppColors.Red);
      return AppIcons.Group.Color(ELMEVEX.UI.StyleColor.Default);
    }

    /// <summary>
    /// Compares sorted member ids with the current user's id removed from both sides. With current
    /// user 5 and selection [7,3], members [5,3,7] become [3,7] and match. Duplicates count, and
    /// the first match in GetList order wins. The result carries only the Id and member ids.
    /// </summary>
    internal static Conversation FindConversatioByMembers(int[] membersIds)
    {
      var conversationsMatches = UnitOfWork.Instance.ConversationRepository.GetList();
      var membersIdsOrdered = membersIds.Where((s) => s != Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID).OrderBy(x => x);

      foreach (var item in conversationsMatches)
      {
        if (item.Model.Members.Select((s) => s.Id).Where((s)=>s != Allaren.Logic.ProfileManager.Instance.Profile.VendoUserID).OrderBy(x => x).SequenceEqual(membersIdsOrdered))
          return new Conversation() { Id = item.Id, Members = item.Model.Members.Select((s) => (new ConversationMember() { Id = s.Id })).ToArray() };
      }
      return null;
    }
  }


}
