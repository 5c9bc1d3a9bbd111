using System;
using System.Collections;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Hosting;
using FenraNix.UI;
using TalteZa.Data;
using TalteZa.Data.Repositories.CRM;
using TalteZa.Entities;
using TalteZa.Modules.CRM.Clients.Controllers;
using TalteZa.Modules.CRM.Clients.ViewModels;
using TalteZa.Modules.CRM.Events.Controllers;
using TalteZa.Modules.CRM.Events.ViewModels;
using TalteZa.Modules.Gps.ViewModels;
using TalteZa.Tests.Allaren;
using TalteZa.Tests.Android;
using TalteZa.Tests.Api;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Geo
{
    // The map and location jobs of a card on the Android app (the example profile signed in through a start link): the
    // client card's Navigate hands the map app a geo: intent with the client's address; an event's StartWork registers
    // where the device is (the location manager's fix) in the event's GPS history.
    [Collection(nameof(XamFormsTestHost))]
    public class GeolocationTests
    {
        private static T OpenCard<T>(string link) where T : class
        {
            AppProcess.Start("1", link);
            Assert.Equal(typeof(T).Name, AppProcess.WaitForWindow(typeof(T).Name));
            return Host.MainThread.Invoke(() =>
            {
                var window = UIAppContext.Current.WindowManager.Windows.Last(x => !x.IsClosed);
                var model = window.ViewContext?.Model ?? window.Model;
                return (T)(model is UIModelContext context ? context.Model : model);
            });
        }

        [Fact]
        public void ClientCard_Navigate_OpensTheMapAppOnTheClientsAddress()
        {
            using (new AppProcess())
            {
                var card = OpenCard<ClientVM>("talteza://crm/clients/show?id=1");
                Intent started = null;
                Action<ActivityRequest> heard = x => started = x.Intent;
                Host.StartRequested += heard;
                try
                {
                    Host.MainThread.Invoke(() => new ClientController().Navigate(card));
                }
                finally
                {
                    Host.StartRequested -= heard;
                }

                Assert.Equal(Intent.ActionView, started.Action);
                Assert.Equal("geo:0,0?q=Marszałkowska 10/5, 00-001 Warszawa, mazowieckie, Polska", Uri.UnescapeDataString(started.Data.ToString()));
            }
        }

        [Fact]
        public void EventStartWork_RegistersTheDevicesPositionForTheEvent()
        {
            var location = Host.Location;
            Host.Location = (50.0614, 19.9366);
            try
            {
                using (new AppProcess())
                {
                    var card = OpenCard<EventVM>("talteza://crm/events/show?id=3");
                    Host.MainThread.Invoke(() => new EventController().StartWork(card));

                    GpsHistory registered = null;
                    for (var i = 0; i < 400 && registered == null; i++)
                    {
                        Thread.Sleep(25);
                        var repository = (GpsHistoryOfflineRepository)UnitOfWork.Instance.GpsHistoryRepository;
                        registered = repository.GetIds().Select(x => repository.Get(x))
                            .FirstOrDefault(x => x.ConnectedObjectDataType == (int)global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie && x.ConnectedObjectID == 3);
                    }

                    Assert.Equal((50.0614, 19.9366), (registered.Latitude, registered.Longitude));
                }
            }
            finally
            {
                Host.Location = location;
            }
        }
    }

    // The GPS history of an event on an online profile: the positions registered for the event (as StartWork's
    // registration sends them) are listed on the history's list tab, each after the first with its distance from the one before.
    [Collection(nameof(XamFormsTestHost))]
    public class GpsHistoryOnlineTests : AllarenOnlineProfile, IClassFixture<ApiServerFixture>
    {
        public GpsHistoryOnlineTests(ApiServerFixture api) : base(api)
        {
        }

        [Fact]
        public void EventGpsHistory_ListsThePositionsRegisteredForTheEvent()
        {
            foreach (var (latitude, longitude) in new[] { (52.2297, 21.0122), (52.2397, 21.0122) })
                UnitOfWork.Instance.GpsHistoryRepository.Upsert(new GpsHistory
                {
                    ConnectedObjectDataType = (int)global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie, ConnectedObjectID = 2,
                    Latitude = latitude, Longitude = longitude, DateTime = DateTime.Now,
                });

            var rows = XamFormsTestHost.Current.Run(() => System.Threading.Tasks.Task.FromResult(
                ((IEnumerable)new EventGpsHistoryAllVM(2, 2).GpsList.Items).Cast<GpsHistoryListItemVM>().Select(x => (x.Coordinates, x.Distance)).ToArray()));

            Assert.Equal(new[] { ("52.2297, 21.0122", ""), ("52.2397, 21.0122", "Odległość: 1.11 [km]") }, rows);
        }

        // The client's position as GetGpsLocalization saves it (X: latitude, Y: longitude) reaches the server as its latitude
        // and longitude: the event history's map centres on it.
        [Fact]
        public void ClientsSavedPosition_IsWhereTheEventHistoryCentres()
        {
            var client = UnitOfWork.Instance.ClientRepository.Get(2);
            client.GpsLocalizationX = 50.0614m;
            client.GpsLocalizationY = 19.9366m;
            UnitOfWork.Instance.ClientRepository.Upsert(client);

            var history = UnitOfWork.Instance.GpsHistoryRepository.GetGpsHistoryRelativeList(
                new global::Allaren.API.DTO.TIDDTO { DataType = global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie, ID = 2 },
                new global::Allaren.API.DTO.TIDDTO { DataType = global::Allaren.API.DTO.TypDanychRekordu.Klient, ID = 2 });

            Assert.Equal((50.0614, 19.9366), history.pinPosition);
        }
    }
}
