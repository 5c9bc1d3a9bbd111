using System.Linq;
using Allaren.Logic;
using ELMEVEX.UI.ComponentModel;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Api;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.UserFields
{
    // User fields of an event (online profile): the server hands out the field's definition with the event, the card shows
    // the field with the event's value, and a value typed there is saved to the server by the card's Ok.
    [Collection(nameof(XamFormsTestHost))]
    public class EventUserFieldsTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public EventUserFieldsTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void EventCard_ShowsItsUserField_AndSavesAValueTypedThere()
        {
            var (shown, saved) = JobHost.Run(async () =>
            {
                CardManager.ShowCard<Event>(1);
                var card = await JobHost.Shown<EventVM>();
                var fields = card.General.Userfields;
                var field = ((IUICustomModelDescriptorProvider)fields).CreateModelDescriptor().Members.Single(x => x.Setter != null && x.Getter(fields) is string);
                var shown = (fields.HasVisibleProperties, (string)field.Getter(fields));
                field.Setter(fields, "Dyrektor handlowy");
                await JobHost.Ok(card);
                var saved = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.Lista(VendoQueryHelper.GetEventOnlineCardQuery(1, Vendo.API.DTO.CRM.ListaZdarzenFiltrSpraw.ZdarzeniaBezSpraw, true)).Rekordy.Single().PolaUzytkownika.Single().Wartosc;
                return (shown, saved);
            });

            Assert.Equal((true, "Prezes zarządu"), shown);
            Assert.Equal("Dyrektor handlowy", saved);
        }
    }
}
