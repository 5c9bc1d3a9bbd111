using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API;
using Allaren.API.DTO;
using Vendo.API.DTO.Pracownicy;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.Chat.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Components;
using TalteZa.Data;
using TalteZa.Modules.Chat;
using TalteZa.Modules.Chat.Controllers;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using VPhone.ViewModels.Chat;
using Xunit;
using ChatManager = Allaren.Modules.Chat.UI.ChatManager;

namespace TalteZa.Tests.Chat
{
    // The chat (online only: the conversations live on the server): a record's link sent from its chat page starts the
    // conversation with the chosen employee, the chat window opens it, a message sent there is listed with the link, and
    // a new channel made on the conversation screen (ChatConversationVM), whose Ok saves and closes it, is the conversation
    // the chat shows then.
    [Collection(nameof(XamFormsTestHost))]
    public class ChatTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public ChatTests(ApiServerFixture api) : base(api)
        {
            m_api = api;
            // as the app's start does (VendoXamApp.InitializeChat), the checks of unread messages made by the tests themselves
            TalteZa.AppContext.Chat = new TalteZa.Services.Chat { SubscriberId = ProfileManager.Instance.Profile.VendoUserID, ProfileId = ProfileManager.Instance.Profile.Id };
            TalteZa.AppContext.Chat.ChatService.Subscribe(ProfileManager.Instance.Profile.VendoUserID.Value);
        }

        private static string[] Messages(ChatVM chat) => chat.Messages.Cast<MessageListItemVM>().Select(x => x.Content).ToArray();

        private global::Allaren.API.Controllers.PracownicyChatController AnnasChat =>
            new AllarenApiManager(m_api.Url, m_api.Port, ApiServerFixture.ApiLogin, ApiServerFixture.ApiPassword, "anna", "haslo2").VendoUserContext.PracownicyChat;

        [Fact]
        public void RecordLinkSent_ChatOpensTheConversation_MessageSentIsListed_NewChannelIsShown()
        {
            var (messages, channelTitle, channelMembers) = JobHost.Run(async () =>
            {
                var page = await VendoAsyncClassFactory.Create<ObjectChatVM>(x => x.SetInitializationParameters(TypDanychRekordu.Klient, 1));
                page.Send.Employee = 2;
                page.Send.Message = "Klient do oddzwonienia";
                page.Send.Send();

                var window = new ChatWindow();
                Assert.True(window.Available, $"chat window: online {UnitOfWork.Instance.IsOnline}, mode {ProfileManager.Instance.Profile.WorkMode}, EnableChat {TalteZa.Data.Settings.SettingsManager.Current.EnableChat}, CZAT_ok {TalteZa.Data.VendoPermissionManager.HasPermission(UprawnienieTyp.CZAT_ok)}");
                var chat = (ChatVM)window.CreateContent(null);
                chat.Message = "Dzień dobry";
                chat.Send();
                var messages = Messages(chat);
                await JobHost.Until(() => chat.Content?.Contains("Dzień dobry") == true); // the chat page's HTML shows the messages

                var adding = new ChatController().AddChannel(chat);
                var channel = await JobHost.Shown<ChatConversationVM>();
                channel.Title = "Sprzedaż";
                channel.SelectedItems = channel.Items.ToList();
                await UIManager.ExecuteAsync(channel, UICommand.Link(nameof(channel.Ok))); // a tap on its Ok: saved, the screen closes
                await JobHost.Until(() => adding.IsCompleted);
                await adding;
                return (messages, chat.Conversation.Title, chat.Conversation.Members.Select(x => x.Id).ToArray());
            });

            Assert.Equal(new[] { "Klient do oddzwonienia\nvendo://tid/" + (int)TypDanychRekordu.Klient + ":1", "Dzień dobry" }, messages.TakeLast(2)); // the conversation of Jan and Anna (other tests may have written there first)
            Assert.Equal("Sprzedaż", channelTitle);
            Assert.Equal(new[] { 1 }, channelMembers);
        }

        // A message to the same people (without a conversation) goes on in their conversation; the conversation screen's
        // direct conversation of the same members is that one too.
        [Fact]
        public void MessagesToTheSameMembers_GoToOneConversation()
        {
            var repository = UnitOfWork.Instance.ChatMessageRepository;
            repository.Send(new[] { new TalteZa.Entities.ConversationMember { Id = 2 } }, "Pierwsza", null);
            repository.Send(new[] { new TalteZa.Entities.ConversationMember { Id = 2 } }, "Druga", null);

            var conversations = UnitOfWork.Instance.ConversationRepository.GetList().Where(x => x.Model.Members.Select(m => m.Id).OrderBy(m => m).SequenceEqual(new[] { 1, 2 })).ToList();
            Assert.Single(conversations);
            Assert.Equal(new[] { "Pierwsza", "Druga" }, repository.GetList(conversations[0].Id).Select(x => x.Content).TakeLast(2));
            Assert.Equal(conversations[0].Id, ChatManager.GetOrCreateDirectChannel(null, new List<string> { "Person:1", "Person:2" }).Result);
        }

        // The first message of a new direct conversation (Add New: its members, no conversation yet) makes the conversation,
        // which the chat then shows; the list of conversations dates it by that message.
        [Fact]
        public void FirstMessageOfANewConversation_IsShown_AndTheListDatesIt()
        {
            var chat = new ChatVM { Conversation = new TalteZa.Entities.Conversation { Members = new[] { new TalteZa.Entities.ConversationMember { Id = 2 } } } };
            chat.Message = "Nowa rozmowa";
            chat.Send();

            Assert.Equal("Nowa rozmowa", Messages(chat).Last());
            var listed = UnitOfWork.Instance.ConversationRepository.GetList().Single(x => x.Id == chat.Conversation.Id);
            Assert.Equal(DateTime.Today, listed.LastMessageDate.Date);
        }

        // Another's message is unread until the user opens the conversation; the user's own messages never are.
        [Fact]
        public void AnothersMessage_IsUnreadUntilTheConversationIsOpened()
        {
            var chat = TalteZa.AppContext.Chat;
            AnnasChat.WyslijWiadomosc(new ChatWiadomoscNowaDTO { Tresc = "Pytanie od Anny", Odbiorcy = new[] { new PracownikGrupaZapytanieDTO { PracownikID = 1 } } });
            chat.ChatService.Check();
            var unread = chat.ChatDataManager.UnreadMessages.Single(x => x.Content == "Pytanie od Anny");

            var opened = new ChatVM { Conversation = UnitOfWork.Instance.ConversationRepository.Get(unread.ConversationId) };
            _ = opened.Messages.Cast<MessageListItemVM>().ToList();
            chat.ChatService.Check();

            Assert.DoesNotContain(chat.ChatDataManager.UnreadMessages, x => x.ConversationId == unread.ConversationId);
        }

        // The conversation screen's rules: members must be chosen; a channel needs a title, a direct conversation does not.
        [Fact]
        public void ConversationScreen_WantsMembers_AndAChannelATitle()
        {
            static IEnumerable<string> Messages(IDataState state) => state.Entries.Select(x => x.Message).Concat(state.Children.SelectMany(Messages));
            string[] Errors(ChatConversationVM vm)
            {
                var state = new DataStateBuilder();
                vm.Validate(state);
                return Messages(state.Create()).ToArray();
            }
            var identities = VendoAppContextChatRoom().ActiveIdentities;

            Assert.Equal(new[] { "Nie wybrano uczestników." }, Errors(new ChatConversationVM(identities, true))); // no row chosen on the list yet
            Assert.Equal(new[] { "Nie wybrano uczestników." }, Errors(new ChatConversationVM(identities, true) { SelectedItems = new List<ChatConversationVM.ChatIdentitySelectListItemVM>() }));
            var channel = new ChatConversationVM(identities, true);
            channel.SelectedItems = channel.Items.ToList();
            Assert.Equal(new[] { "Należy nadać tytuł." }, Errors(channel));
            var direct = new ChatConversationVM(identities, false);
            direct.SelectedItems = direct.Items.ToList();
            Assert.Empty(Errors(direct));
        }

        private static global::Allaren.Modules.Chat.Logic.VPhone.ChatRoom VendoAppContextChatRoom()
        {
            Assert.True(ChatManager.TryInitializeChat().Result);
            return global::Allaren.AllarenAppContext.Chat.Room;
        }
    }
}
