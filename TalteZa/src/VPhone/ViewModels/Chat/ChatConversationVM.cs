/*
 * Backs a dialog that creates or edits a chat conversation, made of a title and a multi-select
 * list of identities. The first constructor sets up edit mode with the current members
 * pre-selected. The second leaves ConversationId null, which means create mode. Ok first checks
 * that the signed-in user is among the selected and offers to add them. It then runs Save in the
 * background, which calls the chat manager for the matching edit or create case and stores the new
 * id. Validate supplies the checks that run before saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Allaren;
using Vendo.ComponentModel;
using Allaren.Modules.Chat.Logic.VPhone;
using Allaren.Modules.Chat.Logic.VPhone.Identities;
using Allaren.Utils;
using FenraNix.Collections.ObjectModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using FenraNix.UI.Components;

namespace VPhone.ViewModels.Chat
{
  [UIController]
  [UINavigationMenu(nameof(Ok))] // the phone's window shows its commands in the navigation menu
  [UIWindowLayout(MinWidth = 450, Width = 800, MinHeight = 400, Height = 400)]
  public class ChatConversationVM : VendoViewModelBase
  {
    private readonly bool _isChannel;
    private readonly bool _isObjectConnected;


    /// <summary>
    /// Null until a conversation exists; Save sets it after creating one, so later saves go down
    /// the edit path.
    /// </summary>
    public int? ConversationId { get; private set; }

    [DisplayName("Tytuł")]
    [UILayout(30)]
    public string Title { get; set; }
    public bool TitleCanRead => _isChannel;

    public IList<ChatIdentitySelectListItemVM> SelectedItems { get; set; }
    /// <summary>
    /// A new list is built on every read, so adding to it changes neither SelectedItems nor the
    /// next read.
    /// </summary>
    public IList<string> SelectedIds => SelectedItems?.Select(x => x.Id).ToList();

    [UILayout(34)]
    [UIList(SelectMode = UIListSelectMode.Multiple, ShowMenu = false, ShowFind = true, SelectedItemsProperty = nameof(SelectedItems))]
    public IList<ChatIdentitySelectListItemVM> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<ChatIdentitySelectListItemVM>();

    public ChatConversationVM(ChatConversation conversation)
    {
      ConversationId = conversation.Id;
      Title = conversation.Title;
      _isChannel = conversation.IsChannel;
      _isObjectConnected = conversation.IsObjectConnected;

      // Members are matched to active identities by FullId; a member that is no longer active has
      // no list item and so stays unselected.
      var ids = conversation.MemberIdentities.Select(x => x.FullId).ToHashSet();
      Items.AddRange(conversation.Chat.ActiveIdentities.Select(x => new ChatIdentitySelectListItemVM(x)));
      SelectedItems = Items.Where(x => ids.Contains(x.Id)).ToList();
    }
    public ChatConversationVM(IList<IChatIdentity> identities, bool isChannel)
    {
      Items.AddRange(identities.Select(x => new ChatIdentitySelectListItemVM(x)));
      _isChannel = isChannel;
    }

    [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
    [UICommand(UICommandBehavior.ValidateAndClose)] // the screen's rules (Validate) before saving; saved, it closes
    public IUICommandResult Ok()
    {
      var userIdentity = VendoAppContext.Chat.Room.UserIdentity;
      var userId = userIdentity.Id;

      async Task Save()
      {
        if (ConversationId != null)
        {
          try
          {
            // Channels and object-connected conversations get both title and members updated; a
            // plain direct conversation only gets its title changed.
            if (_isChannel || _isObjectConnected)
            {
              if (!await ChatManager.EditChannel(ConversationId.Value, Title, SelectedIds))
                throw new UserException("Kanał o wskazanym tytule istnieje.");
            }
            else
            {
              if (!await ChatManager.EditDirectChannel(ConversationId.Value, Title))
                throw new UserException("Nie zmieniono tytułu.");
            }
          }
          catch (Exception e)
          {
            // This catch also wraps the UserException thrown just above, so that text appears
            // after the prefix.
            throw new UserException("Nie udało się edytować kanału: " + e.Message);
          }
        }
        else
        {
          try
          {
            if (_isChannel)
              ConversationId = await ChatManager.CreateChannel(Title, null, null, SelectedIds);
            else
            {
              // Direct conversations always include the current user's FullId, whether or not it
              // was selected.
              var ids = SelectedIds;
              if (!ids.Contains(VendoAppContext.Chat.Room.UserIdentity.FullId))
                ids.Add(VendoAppContext.Chat.Room.UserIdentity.FullId);

              ConversationId = await ChatManager.GetOrCreateDirectChannel(Title, ids);
            }
          }
          catch (Exception e)
          {
            throw new UserException("Nie udało się stworzyć kanału. " + e.Message);
          }
        }
      }

      // Answering yes adds the user's list item, if one exists, before saving; answering no saves
      // the selection as it stands.
      if (!SelectedItems.Any(x => x.Identity.Contains(userId)))
        return UICommand.Question($"Użytkownik {userIdentity.DisplayName} nie jest dodany do konwersacji. Czy dodać?",
          () =>
          {
            var item = Items.FirstOrDefault(x => x.Identity == userIdentity);
            if (item != null)
              SelectedItems.Add(item);

            return UICommand.BackgroundAction(Save);
          },
          () => UICommand.BackgroundAction(Save)
        );

      return UICommand.BackgroundAction(Save);
    }

    public override void Validate(DataStateBuilder stateBuilder)
    {

      // Participants are checked first; the channel title rule is reported only when some
      // participant is selected.
      if (SelectedIds == null || SelectedIds.Count == 0)
        stateBuilder.Add(nameof(Items), DataStateType.Error, "Nie wybrano uczestników.");
      else if (_isChannel && string.IsNullOrEmpty(Title))
        stateBuilder.Add(nameof(Title), DataStateType.Error, "Należy nadać tytuł.");

      base.Validate(stateBuilder);

    }

    public override string ToString()
    {
      // Editing a channel gives "Edycja kanału"; creating a direct conversation gives "Dodawanie
      // konwersacji".
      return (ConversationId != null ? "Edycja" : "Dodawanie") + (_isChannel ? " kanału" : " konwersacji");
    }


    public class ChatIdentitySelectListItemVM : TreeRelationModel
    {
      public IChatIdentity Identity { get; }

      public string Id => Identity.FullId;

      [DisplayName("Nazwa")]
      [UIListColumn(148, Order = 1, AutoSize = true)]
      public string Name => Identity.Name;
      [DisplayName("Dział")]
      [UIListColumn(152, Order = 2, AutoSize = true)]
      public string Department { get; }

      public ChatIdentitySelectListItemVM(IChatIdentity identity)
      {
        Identity = identity;
        // Only user identities carry a department; for other identities the column stays empty.
        if (identity is ChatUserIdentity u)
          Department = u.Department;
      }
    }
  }
}
