using System.Linq;
using Allaren.API;
using Android.App;
using Android.Hosting;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Vendo.API.DTO.Pracownicy;
using Xunit;

namespace TalteZa.Tests.Android
{
    // The chat of the started app on an online profile of the API stand-in: another user's new message posts a notification
    // titled with the sender's name, and a tap on it opens the message's conversation.
    [Collection(nameof(XamFormsTestHost))]
    public class ChatNotificationTests : IClassFixture<ApiServerFixture>
    {
        private readonly ApiServerFixture m_api;

        public ChatNotificationTests(ApiServerFixture api) => m_api = api;

        [Fact]
        public void AnothersMessage_PostsANotificationWithTheSendersName_WhoseTapOpensTheConversation()
        {
            using (new AppProcess())
            {
                AppProcess.StartOnline(m_api, "Jan", ApiServerFixture.UserLogin, ApiServerFixture.UserPassword);
                // Waits until the chat's subscriber is employee 1, the recipient the message below
                // is addressed to.
                var chat = AppProcess.Until(() => TalteZa.AppContext.Chat?.SubscriberId == 1 ? TalteZa.AppContext.Chat : null); // his chat (VendoXamApp.InitializeChat)
                var anna = new AllarenApiManager(m_api.Url, m_api.Port, ApiServerFixture.ApiLogin, ApiServerFixture.ApiPassword, "anna", "haslo2").VendoUserContext.PracownicyChat;
                anna.WyslijWiadomosc(new ChatWiadomoscNowaDTO { NadawcaID = 2, Tresc = "Oddzwoń do klienta", Odbiorcy = new[] { new PracownikGrupaZapytanieDTO { PracownikID = 1 } } });
                // Check pulls the new message now, so the unread message and its notification are
                // there for the next lines.
                chat.ChatService.Check();
                var conversationId = chat.ChatDataManager.UnreadMessages.Single(x => x.Content == "Oddzwoń do klienta").ConversationId;

                var posted = NotificationManager.Posted.Last(x => x.Notification.Text == "Oddzwoń do klienta");
                Assert.Equal("Nowak Anna", posted.Notification.Title);
                // The tap is simulated by sending the notification's content intent on the app's
                // main thread.
                Host.MainThread.Invoke(() => posted.Notification.ContentIntent.Send());

                Assert.Equal("ChatVM", AppProcess.WaitForWindow("ChatVM"));
                Assert.Equal(conversationId, ChatVM.Current.Conversation.Id);
            }
        }
    }
}
