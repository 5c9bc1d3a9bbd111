/*
 * Runs the API client against the server that ApiServerFixture starts, one fixture shared by every
 * test of the class. The tests cover echo calls on each context, a client's add, list, search and
 * update with its phone removal, paged and lazily read lists, refusals of wrong passwords, renewal
 * of a token the server no longer knows, and URL lookup for a controller interface. Most tests
 * call through the fixture's VendoUserContext. The others build their own managers with other
 * passwords through Manager(...).
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Allaren.API;
using Allaren.Api;
using Allaren.API.DTO;
using Vendo.API.DTO;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Magazyn;
using Allaren.API.DTO.Magazyn;
using Allaren.API.DTO.CRM;
using Xunit;

namespace TalteZa.Tests.Api;

public class ApiClientTests : IClassFixture<ApiServerFixture>
{
    private readonly ApiServerFixture _server;
    private readonly UserContext _user;

    public ApiClientTests(ApiServerFixture server)
    {
        _server = server;
        _user = server.Api.VendoUserContext;
    }

    [Fact]
    public void EchoesOnEachContextAndLogsTheEmployeeIn()
    {
        var api = _server.Api;
        Assert.Equal("Test", api.PublicContext.Test.Echo("Test"));
        Assert.Equal("Test", api.SecureContext.Test.Echo("Test"));
        // RefreshToken signs the employee in, so the echo after it runs on a signed-in context.
        Assert.False(string.IsNullOrEmpty(api.AllarenUserContext.RefreshToken()));
        Assert.Equal("Test", api.AllarenUserContext.Test.Echo("Test"));
    }

    [Fact]
    public void AddsListsFindsUpdatesAClientAndDeletesItsPhone()
    {
        // Dodaj returns the new record with its ID. The check asks only that the ID be above 3,
        // not for one exact value.
        var id = _user.CRMKlienci.Dodaj(new KlientNowyDTO { Kod = "OMEGA", Nazwa = "Omega Trade", Nip = "9990000009" }, "r-1").ID;
        Assert.True(id > 3);

        var listed = _user.CRMKlienci.Lista(new KlientZapytanieDTO { KlienciID = new[] { id } }).Rekordy.Single();
        Assert.Equal("Omega Trade", listed.Nazwa);
        // The lowercase filter finds the client saved with capitals, and Single also proves that
        // no other client matches "omega".
        Assert.Equal("Omega Trade", _user.CRMKlienci.Lista(new KlientZapytanieDTO { FiltrUniwersalny = "omega" }).Rekordy.Single().Nazwa);
        Assert.Equal(id, _user.CRMKlienci.Szukaj(new KlientSzukanyDTO { NIP = "9990000009" }).ID);
        // An unknown NIP gives null rather than an exception.
        Assert.Null(_user.CRMKlienci.Szukaj(new KlientSzukanyDTO { NIP = "0000000000" }));

        // Only ID and Nazwa are sent; the Kod check below shows that fields left out keep their
        // values.
        _user.CRMKlienci.Aktualizuj(new ZmianaDanychKlientaDTO { ID = id, Nazwa = "Omega Trade S.A." });
        var updated = _user.CRMKlienci.Lista(new KlientZapytanieDTO { KlienciID = new[] { id } }).Rekordy.Single();
        Assert.Equal("Omega Trade S.A.", updated.Nazwa);
        Assert.Equal("OMEGA", updated.Kod);

        var phones = new TelefonZapytanieDTO { ObiektPowiazanyID = new[] { id } };
        _user.CRMTelefony.Dodaj(new TelefonPowiazanyNowyDTO { Numer = "+48 500 000 009", ObiektPowiazanyDataTyp = TypDanychRekordu.Client, ObiektPowiazanyID = id });
        Assert.Single(_user.CRMTelefony.Lista(phones).Rekordy);
        // The delete names the related object, not a phone, so it removes that client's phones.
        // The last check shows client 1's phone survives it.
        _user.CRMTelefony.Usun(new TelefonUsuniecieDTO { ObiektPowiazany = new TIDDTO { DataType = TypDanychRekordu.Client, ID = id } });
        Assert.Empty(_user.CRMTelefony.Lista(phones).Rekordy);
        Assert.Single(_user.CRMTelefony.Lista(new TelefonZapytanieDTO { ObiektPowiazanyID = new[] { 1 } }).Rekordy, t => t.ObiektPowiazanyDataTyp == TypDanychRekordu.Client);
    }

    [Fact]
    public void ListsComeBackInPages()
    {
        // Indeks counts records, not pages. From index 2 a window of 3 returns IDs 3 and 4,
        // because only 4 records exist; Cursor asks the server for that total.
        var page = _user.MagazynTowary.Lista(new TowarZapytanieDTO { Cursor = true, Strona = new PorcjaListyDTO { Indeks = 2, LiczbaRekordow = 3 } });
        Assert.Equal(new[] { 3, 4 }, page.Rekordy.Select(t => t.ID));
        Assert.Equal(4, page.Cursor.LiczbaWszystkichRekordow);

        var pages = new List<int>();
        // The callback logs each page's starting index. Reading item 0 fetches only page 0.
        // Reading every item then adds the page at index 3, which holds the fourth record, and no
        // page is fetched twice.
        var articles = VendoApiLazyList.Create(new TowarZapytanieDTO(),
            (dto, requestId) => { pages.Add(dto.Strona.Indeks); return _user.MagazynTowary.Lista(dto, requestId); },
            t => t.Kod, pageSize: 3);
        Assert.Equal("WODA05", articles[0]);
        Assert.Equal(new[] { 0 }, pages);
        Assert.Equal(4, articles.Count);
        Assert.Equal(new[] { "WODA05", "SOK1", "PAP-A4", "DLUG" }, articles.ToArray());
        Assert.Equal(new[] { 0, 3 }, pages);
    }

    [Fact]
    public void RefusesAWrongPasswordWithApiException()
    {
        // A wrong employee password and a wrong API password both come back as 403.
        var wrongUser = Assert.Throws<ApiException>(() => _server.Manager("zle-haslo").AllarenUserContext.Test.Echo("Test"));
        Assert.Equal(403, wrongUser.HttpErrorCode);

        var wrongApi = Assert.Throws<ApiException>(() => _server.Manager(ApiServerFixture.UserPassword, "zle").SecureContext.Test.Echo("Test"));
        Assert.Equal(403, wrongApi.HttpErrorCode);

        Assert.Throws<ApiException>(() => _server.Manager(null).AllarenUserContext.CRMKlienci.Lista(new KlientZapytanieDTO()));
    }

    // A token the server no longer knows (it restarted, or the token expired) is refused with 401: through the app's own
    // transport (013 VendoXamAndroidAppPlatform.HttpPost) the refusal reaches the user context, which signs in again and
    // repeats the call.
    [Fact]
    public void ATokenTheServerNoLongerKnows_IsRenewedThroughTheAppsTransport()
    {
        // The Android platform class is created through reflection, including its non-public
        // constructor. Its HttpPost replaces the static transport, which the finally block
        // restores for the other tests.
        var platform = (TalteZa.VendoAppPlatformCore)System.Activator.CreateInstance(typeof(TalteZa.Android.VendoXamAndroidApp).Assembly.GetType("TalteZa.Android.VendoXamAndroidAppPlatform"), true);
        var post = AllarenApiManager.HttpPost;
        AllarenApiManager.HttpPost = platform.HttpPost;
        try
        {
            var user = _server.Manager(ApiServerFixture.UserPassword).AllarenUserContext;
            user.RefreshToken();
            // A token the server never issued makes the next call fail with 401 and go through the
            // renewal path.
            typeof(UserContext).GetField("m_token", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(user, "wygasly");

            Assert.Equal("Test", user.Test.Echo("Test"));
        }
        finally
        {
            AllarenApiManager.HttpPost = post;
        }
    }

    [AllarenApiControllerUrl("/Bazowe/Zlecenia")]
    public interface IOrdersApi { }
    public interface IProductionOrdersController : IOrdersApi { }

    // A controller given as an interface takes the URL of the interface it extends, as a class takes its base's.
    [Fact]
    public void AControllerInterface_TakesTheUrlOfTheInterfaceItExtends()
    {
        // GetControllerUrl is found by reflection and invoked as a static method.
        var getControllerUrl = typeof(ApiController).Assembly.GetType("Allaren.Api.AllarenApiInfo").GetMethod("GetControllerUrl");
        Assert.Equal("/Bazowe/Zlecenia", getControllerUrl.Invoke(null, new object[] { typeof(IProductionOrdersController) }));
    }
}
