/*
 * Runs the whole scenario on the Xamarin.Forms test host and hands three values back for the
 * asserts: each card is opened through CardManager and awaited as a shown view model, and the send
 * dialog is filled and sent. The chat page's HTML is then polled until a link appears, and that
 * link is fed to a web view as a navigation, which must reopen the event card.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Allaren.Framework;
using Allaren.Logic;
using Allaren.Modules.Chat.UI.ViewModels;
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.Modules.Chat;
using TalteZa.Modules.Chat.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using TalteZa.UI.Attributes;
using Xamarin.Forms;
using Xunit;
using ClientVM = TalteZa.Modules.CRM.Clients.ViewModels.ClientVM;

namespace TalteZa.Tests.Chat
{
    // Online: a client's and an event's card open (CardManager, the online repositories' Get); the event card's SendByChat
    // sends the record's link to an employee, the chat page shows it as a link, and a tap on it opens the event's card again.
    [Collection(nameof(XamFormsTestHost))]
    public class ChatRecordLinkTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        /// <summary>
        /// The base constructor has already set up the online profile, and the chat service is
        /// built here from that profile's user and id.
        /// </summary>
        public ChatRecordLinkTests(ApiServerFixture api) : base(api)
        {
            // as the app's start does (VendoXamApp.InitializeChat)
            TalteZa.AppContext.Chat = new TalteZa.Services.Chat { SubscriberId = ProfileManager.Instance.Profile.VendoUserID, ProfileId = ProfileManager.Instance.Profile.Id };
        }

        [Fact]
        public void OnlineCards_Open_AndARecordsLinkSentByChatOpensItsCard()
        {
            var (client, link, opened) = XamFormsTestHost.Current.Run(async () =>
            {
                // Constructing an Application sets Application.Current, which the shown pages
                // need; the instance itself is not kept.
                _ = new Xamarin.Forms.Application { MainPage = new ContentPage() };
                CardManager.ShowCard<Client>(1);
                var clientCard = await JobHost.Shown<ClientVM>();
                await JobHost.Close(clientCard);

                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                new EventController().SendByChat(card);
                var send = await JobHost.Shown<SendEntityLinkByChat>();
                send.Employee = 2;
                send.Message = "Spotkanie do omówienia";
                send.Send();
                await JobHost.Close(send);
                await JobHost.Close(card);

                var chat = (ChatVM)new ChatWindow().CreateContent(null);
                await JobHost.Until(() => chat.Content?.Contains("<a href=") == true); // the conversation with the employee, its message with the link
                // Last() takes the newest anchor when the conversation holds several; group 1 is
                // the href text between the single quotes.
                var href = Regex.Matches(chat.Content, "<a href='([^']*)'").Last().Groups[1].Value;
                // SendNavigating raises the web view's Navigating event as a tap on the link
                // would; the test expects that handler to open the href's record as a card.
                var page = (WebView)new SimpleWebViewAttribute().CreateControl();
                ((IWebViewController)page).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, href));
                var again = await JobHost.Shown<EventVM>();
                await JobHost.Close(again);
                return (clientCard.Model.Code, href, again.General.Topic);
            });

            Assert.Equal("ALFA", client);
            Assert.Equal("vendo://tid/" + (int)global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie + ":1", link);
            Assert.Equal("Spotkanie handlowe", opened);
        }
    }
}
