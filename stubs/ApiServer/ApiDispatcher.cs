// Stands in for the product's remote API server: what each call does. It checks the credentials of the request's
// context (Public: none; Secure: API login and password or key; User: a token that Autoryzacja/RefreshToken gives
// for an employee's login and password), then answers by the method's name: Dodaj* adds a record and returns its ID,
// Aktualizuj*/Edytuj*/*Edycja update one, Usun*/*Usun delete, Szukaj*/PobierzZ* search, and every other method reads
// its collection, filtered by the query and paged by Strona. Test/Echo, RefreshToken, ProgramTalteZa/Ustawienia,
// PlatnosciPlatnosci/Dodaj (a payment's type and codes), PlatnosciPlatnosci/DodajRozliczenieMaksymalne (a settlement),
// PlatnosciPlatnosci/Przygotuj and CRMKlienci/RaportZadluzenia (counted by Accounts.cs, as are the documents' sums after every call),
// MagazynTowary/Lista with a document's result prices, MediaMapy/HistoriaPolozeniaWzgledem (positions with distances),
// CRMZdarzenia/UstawPriorytet and the DB reads have handlers of their own; so do the chat (PracownicyChat, ChatApi) and
// the other classes of this folder named at their cases. CRMZdarzenia/Lista's PracownikID asks for the events the employee
// owns or works on. DodajPozycjeTID adds a list of positions at once (read back as the server gives them). The data file's "Metody" names a method's collection, kind or result where the name alone
// does not tell, for an update the field that holds the record's ID ("Klucz"), the fields a method is sent under other
// names than the records' ("Pola") or in a query's context ("Konteksty") and the records a query's flag leaves out ("Bez").
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class ApiDispatcher
{
    private const string Employees = "PracownicyPracownicy";
    private readonly RecordStore _store;
    private readonly ConcurrentDictionary<string, int> _tokens = new();

    public ApiDispatcher(RecordStore store)
    {
        _store = store;
        Accounts.Refresh(store);
    }

    private readonly Dictionary<string, JToken> _answered = new();

    /// <summary>The call's answer; then what the server counts from the stored records is counted again (Accounts.cs).
    /// A request sent again under a RequestId already answered gets that first answer and changes nothing (an error is not kept).</summary>
    public JToken Dispatch(string controller, string method, JObject request)
    {
        lock (_store.SyncRoot)
        {
            var requestId = (string)request["RequestId"];
            if (!string.IsNullOrEmpty(requestId) && _answered.TryGetValue(requestId, out var first))
                return first?.DeepClone();
            var answer = Answer(controller, method, request);
            Accounts.Refresh(_store);
            if (!string.IsNullOrEmpty(requestId))
                _answered[requestId] = answer?.DeepClone();
            return answer;
        }
    }

    private JToken Answer(string controller, string method, JObject request)
    {
        var model = request["Model"];
        var context = (string)request["Kontekst"] ?? "Public";

        if (controller == "Test" && method == "Echo")
        {
            Authenticate(context, request);
            return model;
        }

        lock (_store.SyncRoot)
        {
            if (controller == "Autoryzacja" && method == "RefreshToken")
                return RefreshToken(request);

            var employee = Authenticate(context, request);
            if (context == "Public")
                throw new ApiError(401, "Unauthorized", "Poziom publiczny udostępnia tylko Test/Echo");

            switch (controller + "/" + method)
            {
                case "ProgramTalteZa/Ustawienia": return Settings(employee, model as JObject ?? new JObject());
                case "DB/WyliczRekordy": return List(RecordQuery.DataTypeNames((string)model?["TypDanych"]).Select(n => _store.Collection("DB.WyliczRekordy." + n)).MaxBy(c => c.Count), model, "DB.WyliczRekordy");
                case "DB/SelectJson": return new SqlApi(_store).SelectJson((string)model); // the query run on the stored tables (SqlApi.cs)
                case "InterfejsyWidoki/Nawiguj": return new ViewsApi(_store).Navigate(model as JObject);
                case "StatusyStatusy/UstawStatus": return new StatusApi(_store).Set(employee, model as JObject); // the record's new current status in its history (StatusApi.cs)
                case "InterfejsyRaporty/WynikMobilny": return new ReportApi(_store).Result(model as JObject); // a report's rows, filtered, searched and paged (ReportApi.cs)
                case var chat when chat.StartsWith("PracownicyChat/"): return new ChatApi(_store, id => _tokens.Values.Contains(id)).Dispatch(method, employee, model as JObject);
                case var questionnaire when questionnaire.StartsWith("CRMAnkiety/"): return new QuestionnaireApi(_store).Dispatch(method, model as JObject);
                case "CRMZdarzenia/DodajWedlugProcedury": return new CaseApi(_store).AddByProcedure(model as JObject ?? new JObject());
                case "CRMSprawy/PrzekazDalej": return new CaseApi(_store).PassOn(model as JObject ?? new JObject());
                case "MediaZalaczniki/DodajPlik": // a file attachment is of no object: its Obiekt is an empty reference, as the lists return it
                    var file = model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rekordu");
                    file["Obiekt"] ??= new JObject();
                    return new JObject { ["ID"] = _store.Add("MediaZalaczniki", file) };
                case "PlatnosciPlatnosci/Dodaj": // the payment, settled with the documents it is sent with (Accounts.cs)
                    var paymentId = _store.Add("PlatnosciPlatnosci", Payment(model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rekordu")));
                    Accounts.SettleSent(_store, paymentId);
                    return new JObject { ["ID"] = paymentId };
                case "PlatnosciPlatnosci/Przygotuj": return Accounts.Prepare(_store, model as JObject); // an inflow of what is left of the documents (Accounts.cs)
                case "CRMKlienci/RaportZadluzenia": return Accounts.Liabilities(_store, model as JObject); // the client's documents left to pay (Accounts.cs)
                case "MediaMapy/HistoriaPolozeniaWzgledem": return PositionHistory(model as JObject);
                case "MediaWydruki/Eksport": return new PrintApi(_store).Export(model as JObject); // the object's print, a PDF written for it (PrintApi.cs)
                case "InterfejsyRaporty/DefinicjeMobilne": return new ReportApi(_store).Definitions(model as JObject); // the asked reports' definitions (ReportApi.cs)
                case "InterfejsyRaporty/NazwaWyswietlana": return new ReportApi(_store).DisplayName(model as JObject); // the chosen rows' display text (ReportApi.cs)
                case "MagazynTowary/Lista" when (model?["CenyWynikoweZapytanie"] is JObject prices):
                    return ArticlesWithResultPrices((JObject)model, (int?)prices["DokumentID"], (int?)prices["KlientID"]);
                case "Wyszukiwarka/Szukaj": return new SearchApi(_store).Search(model as JObject); // the stored clients, events and documents holding the text (SearchApi.cs)
                case "CRMTelefony/Szukaj": return List(new SearchApi(_store).Phones(model as JObject), model, null); // the owners of the stored numbers (SearchApi.cs)
                case "DokumentyDokumenty/InformacjeORealizacjiZamowien": return OrderRealization.Report(_store, model as JObject); // counted from the order's positions (OrderRealization.cs)
                case "CRMZdarzenia/UstawPriorytet": return SetPriority(model as JObject ?? throw new ApiError(400, "BadRequest", "Brak zmiany priorytetu"));
                case "PlatnosciPlatnosci/DodajRozliczenieMaksymalne": return Settle(model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rozliczenia"));
                case "PlatnosciPlatnosci/Storno": // the payment stays, in state Storno (1), as the app's current state and card read it
                    return _store.Update("PlatnosciPlatnosci", new JObject { ["ID"] = model?.DeepClone(), ["Stan"] = 1 }) ? null : throw new ApiError(404, "NotFound", $"Nie ma rekordu {model} w PlatnosciPlatnosci");
                case "DokumentyDokumenty/Zamknij_v2": // the document is closed (Zamkniety), as its card and the lists read it
                    return _store.Update("DokumentyDokumenty", new JObject { ["ID"] = model?["ID"]?.DeepClone(), ["Zamkniety"] = true }) ? null : throw new ApiError(404, "NotFound", $"Nie ma rekordu {model?["ID"]} w DokumentyDokumenty");
            }

            var info = _store.Method(controller, method);
            var kind = (string)info["Rodzaj"] ?? KindOf(method);
            var collection = (string)info["Kolekcja"] ?? CollectionOf(controller, method, kind);
            var result = (string)info["Wynik"];
            if (info["Pola"] is JObject fields && model is JObject sent) // the method's fields stored under the records' names ("Pola": {"NowyKod": "Kod"})
                model = Renamed(sent, fields);
            if (model is JObject asked && info["Konteksty"]?[(string)asked["KontekstTryb"] ?? ""] is JObject contextual) // a query's context (KontekstTryb) asks its fields under the records' names ("Konteksty": {"Odbiorcy": {"KlientKontekstID": "PlatnikID"}})
                model = Renamed(asked, contextual);
            if (kind is "Dodaj" or "Aktualizuj" && OrderKinds.ContainsKey(collection) && model is JObject order && order["KlientID"] != null && order["Klient1ID"] == null)
                order["Klient1ID"] = order["KlientID"].DeepClone(); // a process's or project's client (KlientID) is its order's first client, Klient1ID (named Klient1Nazwa), as the orders' lists read it
            // a new article as the articles read give it: its VAT rates, sent as their texts ("23") or none (the server's default StawkaVATDomyslna), rates ({Procent}); no index, an empty one
            if (kind == "Dodaj" && collection == "MagazynTowary" && model is JObject article)
            {
                foreach (var vat in new[] { "VATSprzedaz", "VATZakup" })
                    article[vat] = new JObject { ["Procent"] = article[vat]?.Type == JTokenType.String ? (decimal)article[vat] : (decimal?)_store.Settings["StawkaVATDomyslna"] ?? 0 };
                article["Nadindeks"] ??= new JObject();
            }

            switch (kind)
            {
                case "Dodaj":
                    var id = _store.Add(collection, DocumentKind(controller, method, model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rekordu")));
                    if (OrderKinds.TryGetValue(collection, out var orderKind)) // an order of a kind is an order of the base list too (BazoweZlecenia: its kind by ID), under an ID no other order holds
                    {
                        _store.Find(collection, id)["ID"] = id = _store.Collection("BazoweZlecenia").Max(o => (int)o["ID"]) + 1;
                        DocumentNumbering.Order(_store, collection, _store.Find(collection, id), orderKind); // numbered as the seed's orders (PR/2/2026)
                        _store.Collection("BazoweZlecenia").Add(new JObject { ["ID"] = id, ["Typ"] = orderKind, ["ZlecenieNumer"] = _store.Find(collection, id)?["ZlecenieNumer"]?.DeepClone() });
                    }
                    if (collection == "DokumentyDokumenty") // positions sent with the document are its positions in the document's positions list too
                        foreach (var position in (_store.Find(collection, id)?["Pozycje"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                        {
                            var positionId = _store.Add("DokumentyDokumenty.Pozycje", new JObject(position) { ["DokumentID"] = id });
                            DocumentPosition(_store.Find("DokumentyDokumenty.Pozycje", positionId), positionId);
                        }
                    ClientNames(_store.Find(collection, id), (JObject)model);
                    if (collection == "CRMZdarzenia") // a new event is in no case unless a case adds it (CaseApi), and in realization
                    {
                        _store.Find(collection, id)["SprawaID"] ??= JValue.CreateNull();
                        _store.Find(collection, id)["StanRealizacji"] ??= "WRealizacji";
                    }
                    if (collection == "CRMOsobyKlienta" && _store.Find(collection, id) is { } person && (int?)person["KlientDomyslnyID"] is int defaultClient
                        && (person["Powiazania"] as JArray)?.Any(l => (int?)l["KlientID"] == defaultClient) != true) // a new person is linked to its default client
                        person["Powiazania"] = new JArray((person["Powiazania"] as JArray ?? new JArray()).Append(new JObject
                            { ["KlientID"] = defaultClient, ["OsobaKlientaID"] = id, ["CzlowiekDomyslnyID"] = null, ["CzyAktywne"] = true }));
                    foreach (var link in (_store.Find(collection, id)?["Powiazania"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
                        if (collection == "CRMOsobyKlienta" && (int?)link["OsobaKlientaID"] is null or 0) // a new person's links to clients are that person's
                            link["OsobaKlientaID"] = id;
                    return result == "id" ? new JValue(id) : new JObject { ["ID"] = id };
                case "DodajWiele":
                    return AddMany(collection, model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rekordów"), info);
                case "Aktualizuj":
                    var changes = model as JObject ?? throw new ApiError(400, "BadRequest", "Brak rekordu");
                    if ((string)info["Klucz"] is string key)
                    {
                        changes = (JObject)changes.DeepClone();
                        changes["ID"] = changes[key];
                        changes.Remove(key);
                    }
                    if (!_store.Update(collection, changes))
                        throw new ApiError(404, "NotFound", $"Nie ma rekordu {changes["ID"]} w {collection}");
                    ClientNames(_store.Find(collection, (int)changes["ID"]), changes);
                    if (collection == "DokumentyDokumenty.Pozycje") // a changed position's prices as the server gives them, as an added one's
                        DocumentPosition(_store.Find(collection, (int)changes["ID"]), (int)changes["ID"]);
                    return result == "tak" ? new JValue(true) : result == "rekord" ? Public(_store.Find(collection, (int)changes["ID"])) : null;
                case "Usun":
                    var removed = _store.Delete(collection, DeleteMatch(model, collection));
                    if (removed == 0)
                        throw new ApiError(404, "NotFound", $"Nie ma rekordu {model} w {collection}");
                    return null;
                default:
                    var records = Named(RecordQuery.Select(_store.Collection(collection), model, collection).Where(r => !Without(r, model, info["Bez"] as JObject) && WorksOn(r, collection, model)).ToList(), info["Nazwy"] as JObject);
                    if (collection == "MagazynTowary")
                        records = ArticleStatesAndPrices(records, model as JObject);
                    if (collection == "DokumentyDokumenty") // a document is read with its positions as its positions list holds them (their ElementID, DokumentID)
                        records = records.Select(r => new JObject(r) { ["Pozycje"] = new JArray(_store.Collection("DokumentyDokumenty.Pozycje").Where(p => (int?)p["DokumentID"] == (int?)r["ID"]).Select(Public)) }).ToList();
                    return Shape(records, model, result ?? (kind == "Szukaj" ? "rekord" : "lista"));
            }
        }
    }

    /// <summary>The model with its fields named as the records name them (the data file's "Pola" of the method: the model's name, the record's).</summary>
    private static JObject Renamed(JObject model, JObject fields)
    {
        var copy = (JObject)model.DeepClone();
        foreach (var field in fields.Properties())
            if (copy.Property(field.Name, StringComparison.OrdinalIgnoreCase) is { } property)
            {
                property.Remove();
                copy[(string)field.Value] = property.Value;
            }
        return copy;
    }

    /// <summary>Whether a flag the query sets leaves the record out: the data file's "Bez" of the method names, for a flag (BezWykonanych), the
    /// field and the values of the records it leaves out ({"StanRealizacji": ["Wykonane", "Executed", ...]}).</summary>
    private static bool Without(JObject record, JToken query, JObject flags) =>
        flags != null && flags.Properties().Any(flag => (bool?)query?[flag.Name] == true
            && ((JObject)flag.Value).Properties().Any(field => ((JArray)field.Value).Any(v => (string)v == record[field.Name]?.ToString())));

    /// <summary>An event's employee (the events' query's PracownikID): its owner (Wlasciciel) or one who works on it (an employee's
    /// sub-event in "CRMZdarzenia.Podzdarzenie"); no employee asked, or another collection, keeps every record.</summary>
    private bool WorksOn(JObject record, string collection, JToken query) =>
        collection != "CRMZdarzenia" || (int?)query?["PracownikID"] is not (int employee and > 0) || (int?)record["Wlasciciel"]?["PracownikID"] == employee
        || _store.Collection("CRMZdarzenia.Podzdarzenie").Any(s => (int?)s["ZdarzenieID"] == (int?)record["ID"] && (int?)s["PracownikID"] == employee);

    /// <summary>The clients a record is sent with (KlientID, Klient1ID, Klient2ID, or Klient: {ID}) named as the lists show them (KlientNazwa,
    /// KlientKod), where what is sent gives no name of its own.</summary>
    private void ClientNames(JObject record, JObject sent)
    {
        foreach (var client in new[] { "Klient", "Klient1", "Klient2" })
            if (record != null && sent[client + "Nazwa"] == null && ((int?)sent[client + "ID"] ?? (int?)(sent[client] as JObject)?["ID"]) is int id && _store.Find("CRMKlienci", id) is { } found)
            {
                record[client + "Nazwa"] = found["Nazwa"]?.DeepClone();
                record[client + "Kod"] = found["Kod"]?.DeepClone();
            }
    }

    /// <summary>CRMZdarzenia/UstawPriorytet: the event's priority (Priorytet, 1 the highest) set to the one asked (Ustaw: Argument), or to the
    /// highest or the lowest of the events' priorities (DostosujDoNajwyzszego, DostosujDoNajnizszego).</summary>
    private JToken SetPriority(JObject model)
    {
        var record = _store.Find("CRMZdarzenia", (int?)model["ZdarzenieID"] ?? 0) ?? throw new ApiError(404, "NotFound", $"Nie ma zdarzenia {model["ZdarzenieID"]}");
        var priorities = _store.Collection("CRMZdarzenia").Select(e => (int?)e["Priorytet"]).OfType<int>().DefaultIfEmpty(1).ToList();
        record["Priorytet"] = (string)model["ZmianaTyp"] switch
        {
            "DostosujDoNajwyzszego" => priorities.Min(),
            "DostosujDoNajnizszego" => priorities.Max(),
            _ => Math.Max(1, (int?)model["Argument"] ?? 1)
        };
        return null;
    }

    /// <summary>Articles as the lists read them: their stocks per warehouse (Stany, from "MagazynTowary.Stany", with the warehouse's name)
    /// and their prices (Ceny, from "MagazynTowary.Ceny", in the asked price groups GrupyCen).</summary>
    private System.Collections.Generic.List<JObject> ArticleStatesAndPrices(System.Collections.Generic.List<JObject> records, JObject query)
    {
        var groups = (query?["GrupyCen"] as JArray)?.Select(g => (int?)g).Where(g => g is > 0).ToList() ?? new System.Collections.Generic.List<int?>();
        var warehouses = new JObject { ["Magazyn"] = "MagazynMagazyny.Magazyny" };
        return records.Select(r =>
        {
            var article = Public(r);
            article["Stany"] = new JArray(Named(_store.Collection("MagazynTowary.Stany").Where(s => (int?)s["TowarID"] == (int?)r["ID"]).ToList(), warehouses));
            article["Ceny"] = new JArray(_store.Collection("MagazynTowary.Ceny").Where(p => (int?)p["TowarID"] == (int?)r["ID"] && (groups.Count == 0 || groups.Contains((int?)p["GrupaCenID"]))).Select(Public));
            return article;
        }).ToList();
    }

    /// <summary>Adds each record of the model's list ("Lista"), with the fields the model gives them all ("Wspolne"); returns their IDs.</summary>
    private JArray AddMany(string collection, JObject model, JObject info)
    {
        var shared = (info["Wspolne"] as JArray)?.Select(f => (string)f).ToList() ?? new System.Collections.Generic.List<string>();
        var ids = new JArray();
        foreach (var record in (RecordStore.Field(model, (string)info["Lista"]) as JArray ?? new JArray()).OfType<JObject>())
        {
            foreach (var field in shared)
                record[field] = RecordStore.Field(model, field)?.DeepClone();
            var id = _store.Add(collection, record);
            if (collection == "DokumentyDokumenty.Pozycje")
                DocumentPosition(_store.Find(collection, id), id);
            ids.Add(new JObject { ["ID"] = id });
        }
        return ids;
    }

    /// <summary>The names of the records the read records refer to, as a server joins them: the data file's "Nazwy" of the method
    /// gives, for a reference (Grupa: the record's GrupaID), the collection whose record's Nazwa goes out as GrupaNazwa.</summary>
    private System.Collections.Generic.List<JObject> Named(System.Collections.Generic.List<JObject> records, JObject names)
    {
        if (names == null)
            return records;
        return records.Select(r =>
        {
            var copy = (JObject)r.DeepClone();
            foreach (var name in names.Properties())
                if ((int?)RecordStore.Field(r, name.Name + "ID") is int id)
                    copy[name.Name + "Nazwa"] = _store.Find((string)name.Value, id)?["Nazwa"]?.DeepClone();
            return copy;
        }).ToList();
    }

    /// <summary>A position added to a document (or changed) is read as the server gives it: its element, article and unit codes, VAT rate, and the prices
    /// in the position's currency (the net price sent, gross by the article's sale VAT rate).</summary>
    private void DocumentPosition(JObject position, int id)
    {
        var article = _store.Find("MagazynTowary", (int?)position["Towar"]?["ID"] ?? 0);
        var unit = _store.Collection("MagazynJednostki.Jednostki").FirstOrDefault(u => (int?)u["ID"] == (int?)article?["JednostkaID"]);
        var vat = (decimal?)article?["VATSprzedaz"]?["Procent"] ?? 0m;
        var net = (decimal?)position["CenaNetto"] ?? ((decimal?)position["CenaBrutto"] is decimal gross0 ? Math.Round(gross0 * 100 / (100 + vat), 2) : 0m); // a receipt's position comes priced gross only
        position["ElementID"] = id;
        position["Towar"] = new JObject { ["ID"] = article?["ID"]?.DeepClone(), ["Kod"] = article?["Kod"]?.DeepClone() };
        position["Jednostka"] = new JObject { ["ID"] = unit?["ID"]?.DeepClone(), ["Kod"] = unit?["Kod"]?.DeepClone() };
        position["StawkaVAT"] = new JObject { ["Procent"] = vat };
        position["WalutaPozycji"] = new JObject { ["ID"] = 1, ["Kod"] = "PLN" };
        position["CenaNettoWalutaPoz"] = position["CenaNettoWalutaDok"] = net;
        position["CenaBruttoWalutaPoz"] = position["CenaBruttoWalutaDok"] = (decimal?)position["CenaBrutto"] is decimal gross && gross != 0 ? gross : Math.Round(net * (100 + vat) / 100, 2);
    }

    /// <summary>A document added by DokumentyDokumenty/DodajFV & co. is of the kind the method names (its code in "DokumentyDokumenty.Rodzaje"),
    /// with its clients' addresses as the documents read give them.</summary>
    private JObject DocumentKind(string controller, string method, JObject record)
    {
        if (controller == "DokumentyDokumenty" && Regex.IsMatch(method, "^Dodaj[A-Z]{2}$") && record["RodzajID"] == null
            && _store.Collection("DokumentyDokumenty.Rodzaje").FirstOrDefault(k => (string)k["Kod"] == method.Substring(5)) is { } kind)
            record["RodzajID"] = kind["ID"]?.DeepClone();
        if (controller == "DokumentyDokumenty" && Regex.IsMatch(method, "^Dodaj([A-Z]{2})?$")) // numbered by kind and series as the server does
            DocumentNumbering.Number(_store, record);
        if (controller == "DokumentyDokumenty" && record["Pozycje"] is JArray positions) // its positions as a document's read gives them
            foreach (var (position, index) in positions.OfType<JObject>().Select((p, i) => (p, i + 1)))
                DocumentPosition(position, index);
        foreach (var client in new[] { "Klient1", "Klient2" }) // the new document's address lines are the document's address (AdresDTO) when read
            if (controller == "DokumentyDokumenty" && record[client + "Adres"]?.Type == JTokenType.String)
                record[client + "Adres"] = new JObject { ["Adres"] = record[client + "Adres"], ["Miasto"] = record[client + "Miasto"]?.DeepClone(), ["KodPocztowy"] = record[client + "KodPocztowy"]?.DeepClone() };
        return record;
    }

    private static string KindOf(string method)
    {
        if (method.StartsWith("Dodaj") || method.EndsWith("Dodaj")) return "Dodaj";
        if (method.StartsWith("Aktualizuj") || method.StartsWith("Edytuj") || method.EndsWith("Edycja")) return "Aktualizuj";
        if (method.StartsWith("Usun") || method.EndsWith("Usun")) return "Usun";
        if (method.StartsWith("Szukaj") || method.StartsWith("PobierzZ")) return "Szukaj";
        return "Czytaj";
    }

    private static readonly System.Collections.Generic.Dictionary<string, int> OrderKinds = new() { ["SerwisZlecenia"] = 0, ["ProdukcjaZlecenie"] = 1, ["CRMProcesy"] = 2, ["CRMProjekty"] = 5 };

    /// <summary>Lista, Szukaj and the plain Dodaj/Aktualizuj/Usun (and DodajFV & co.) work on the controller's records;
    /// DodajPodzdarzenie on "CRMZdarzenia.Podzdarzenie"; any other read on "Controller.Method".</summary>
    private static string CollectionOf(string controller, string method, string kind)
    {
        if (method == "Lista" || kind == "Szukaj")
            return controller;
        if (kind == "Czytaj")
            return controller + "." + method;
        var rest = Regex.Replace(method, "^(Dodaj|Aktualizuj|Edytuj|Usun)|(Dodaj|Edycja|Usun)$", "").Replace("_v2", "");
        return rest.Length == 0 || Regex.IsMatch(rest, "^[A-Z]{2}$") ? controller : controller + "." + rest;
    }

    private static Func<JObject, bool> DeleteMatch(JToken model, string collection)
    {
        switch (model)
        {
            case JValue id:
                return r => (int?)RecordStore.Field(r, "ID") == (int)id;
            case JArray ids:
                return r => ids.Any(i => (int?)RecordStore.Field(r, "ID") == (int)i);
            case JObject query when !RecordQuery.IsEmpty(query):
                return r => RecordQuery.Select(new[] { r }, query, collection).Any();
            default:
                throw new ApiError(400, "BadRequest", "Brak wskazania usuwanego rekordu");
        }
    }

    private JToken Shape(System.Collections.Generic.List<JObject> records, JToken query, string result)
    {
        switch (result)
        {
            case "tablica":
                return new JArray(records.Select(Public));
            case "rekord":
                return records.Select(Public).FirstOrDefault();
            case var r when r.StartsWith("obiekt:"):
                return new JObject { [r.Substring(7)] = new JArray(records.Select(Public)) };
            case var r when r.StartsWith("pole:"):
                return records.Select(x => RecordStore.Field(x, r.Substring(5))).FirstOrDefault();
            default:
                return List(records, query, null);
        }
    }

    private JObject List(System.Collections.Generic.List<JObject> records, JToken query, string cursorName)
    {
        var q = query as JObject;
        var page = RecordQuery.Page(records, query);
        var list = new JObject
        {
            ["Rekordy"] = new JArray(page.Select(Public)),
            ["Strona"] = new JObject { ["Indeks"] = (int?)(q?["Strona"] as JObject)?["Indeks"] ?? 0, ["LiczbaRekordow"] = page.Count }
        };
        if ((bool?)q?["Cursor"] == true || (bool?)q?["TylkoPodsumowanie"] == true) // a summary tells the number of the selected records too
            list["Cursor"] = new JObject { ["Nazwa"] = (string)q["CursorNazwa"] ?? cursorName ?? Guid.NewGuid().ToString("N"), ["LiczbaWszystkichRekordow"] = records.Count };
        if ((bool?)q?["TylkoPodsumowanie"] == true)
            list["Podsumowanie"] = Summary(records, q["ZwracanePola"] as JArray);
        // the definitions of the user fields the listed records carry (PolaUzytkownika), as a list of records hands them out
        var fields = page.SelectMany(r => (r["PolaUzytkownika"] as JArray ?? new JArray()).Select(v => (int?)v["ID"])).ToHashSet();
        if (fields.Count > 0)
            list["PolaUzytkownikaDefinicje"] = new JArray(_store.Collection("DB.PolaUzytkownika").Where(d => fields.Contains((int?)d["ID"])).Select(Public));
        return list;
    }

    /// <summary>The realization states (an event's or an order's, by whichever of its names it holds) of the records a summary's count counts.</summary>
    private static readonly System.Collections.Generic.Dictionary<string, string[]> StateCounts = new()
    {
        ["LiczbaWRealizacji"] = new[] { "WRealizacji", "Otwarte", "ToDo", "Planned" },
        ["LiczbaWykonanych"] = new[] { "Wykonane", "Zrealizowane", "Executed", "Done" },
        ["LiczbaAnulowanych"] = new[] { "Anulowane", "Canceled", "Cancelled" }
    };

    /// <summary>The summary a TylkoPodsumowanie query asks for: each asked field summed over the selected records, a count of a
    /// realization state (LiczbaWRealizacji, LiczbaWykonanych, LiczbaAnulowanych) the number of the selected records in that state.</summary>
    private static JObject Summary(System.Collections.Generic.List<JObject> records, JArray fields)
    {
        var summary = new JObject();
        foreach (var field in fields?.Select(f => (string)f) ?? Enumerable.Empty<string>())
        {
            if (StateCounts.TryGetValue(field, out var states))
            {
                summary[field] = records.Count(r => states.Contains((string)r["StanRealizacji"]));
                continue;
            }
            var values = records.Select(r => RecordStore.Field(r, field)).OfType<JValue>().Where(v => v.Type == JTokenType.Integer || v.Type == JTokenType.Float).ToList();
            summary[field] = values.All(v => v.Type == JTokenType.Integer) ? new JValue(values.Sum(v => (long)v)) : new JValue(values.Sum(v => (decimal)v));
        }
        return summary;
    }

    /// <summary>A record as the API hands it out: without the employee's password.</summary>
    private static JObject Public(JObject record)
    {
        var copy = (JObject)record.DeepClone();
        copy.Remove("Haslo");
        return copy;
    }

    private JObject Authenticate(string context, JObject request)
    {
        if (context == "Public")
            return null;
        CheckApiCredentials(request);
        if (context == "Secure")
            return null;
        var token = (string)request["Token"];
        if (token == null || !_tokens.TryGetValue(token, out var employeeId))
            throw new ApiError(401, "Unauthorized", "Brak lub nieważny token użytkownika");
        return _store.Find(Employees, employeeId) ?? throw new ApiError(401, "Unauthorized", "Pracownik tokenu nie istnieje");
    }

    private void CheckApiCredentials(JObject request)
    {
        var s = _store.Settings;
        var key = (string)request["ApiKey"];
        var ok = !string.IsNullOrEmpty(key)
            ? key == (string)s["ApiKey"]
            : (string)request["ApiLogin"] == (string)s["ApiLogin"] && (string)request["ApiPassword"] == (string)s["ApiPassword"];
        if (!ok)
            throw new ApiError(403, "InvalidApiLoginOrPassword", "Nieprawidłowy login lub hasło API");
    }

    private JObject RefreshToken(JObject request)
    {
        CheckApiCredentials(request);
        var login = (string)request["UserLogin"];
        var password = (string)request["UserPassword"];
        var employee = _store.Collection(Employees).FirstOrDefault(e =>
            string.Equals((string)e["Login"], login, StringComparison.OrdinalIgnoreCase) && (string)e["Haslo"] == password && (bool?)e["Aktywny"] != false);
        if (employee == null || string.IsNullOrEmpty(login))
            throw new ApiError(403, "InvalidUserLoginOrPassword", "Nieprawidłowy login lub hasło użytkownika");
        var token = Guid.NewGuid().ToString("N");
        _tokens[token] = (int)employee["ID"];
        return new JObject { ["Token"] = token };
    }

    /// <summary>The app's settings: the server's program settings, the logged-in employee with his default values, the company and the asked dictionaries.</summary>
    private JObject Settings(JObject employee, JObject query)
    {
        var s = _store.Settings;
        var result = (JObject)(s["Program"]?.DeepClone() ?? new JObject());
        if (employee["TrybPracy"] != null) // an employee's own work mode (the collector's) before the program's
            result["TrybPracy"] = employee["TrybPracy"].DeepClone();
        result["AllarenDatabaseHash"] = s["AllarenDatabaseHash"];
        result["VendoDatabaseHash"] = s["AllarenDatabaseHash"];
        result["Pracownik"] = new JObject
        {
            ["ID"] = employee["ID"],
            ["DzialID"] = employee["DzialID"],
            ["ImieNazwisko"] = employee["ImieNazwisko"] ?? $"{employee["Imie"]} {employee["Nazwisko"]}",
            ["WartosciDomyslne"] = employee["WartosciDomyslne"]?.DeepClone()
        };
        result["Firma"] = _store.Collection("ProgramFirmy").Select(Public).FirstOrDefault();
        var dictionaries = new JObject();
        var names = query["ZwracaneSlowniki"] as JArray;
        foreach (var name in names?.Select(n => (string)n) ?? Enumerable.Empty<string>())
            dictionaries[name] = new JArray(_store.Collection("Slowniki." + name).Select(Public));
        result["Slowniki"] = dictionaries;
        return result;
    }

    /// <summary>A new payment as the lists return it: its type is its side (Strona), its payment form's and currency's codes from the store, its
    /// contractor's name and its number.</summary>
    private JObject Payment(JObject model)
    {
        var payment = (JObject)model.DeepClone();
        var side = model["Strona"]; // the client names it (Wplyw: 1) or gives its number (-1: an outflow)
        payment["Typ"] = side?.Type == JTokenType.String ? ((string)side == "Wplyw" ? 1 : -1) : side?.DeepClone();
        var formId = (int?)model["FormaPlatnosci"]?["ID"];
        var currencyId = (int?)model["Waluta"]?["ID"];
        payment["FormaPlatnosciKod"] = _store.Collection("DokumentyDokumenty.FormyPlatnosci").FirstOrDefault(f => (int?)f["ID"] == formId)?["Kod"]?.DeepClone();
        payment["WalutaKod"] = _store.Collection("MagazynWaluty.KursyWalut").Select(k => k["Waluta"]).FirstOrDefault(w => (int?)w?["ID"] == currencyId)?["Kod"]?.DeepClone();
        ClientNames(payment, model);
        // its number as the app's own numbering gives it: [infix/]MMdd/KP (an inflow) or KW, and the next number of that pattern, unless one is sent
        var date = model["DataOperacji"]?.Type == JTokenType.Date ? (DateTime)model["DataOperacji"] : DateTime.Today;
        var pattern = string.Join("/", new[] { (string)model["NumerInfix"], date.ToString("MMdd"), (int?)payment["Typ"] == 1 ? "KP" : "KW" }.Where(p => !string.IsNullOrEmpty(p)));
        var number = (int?)model["Numer"] is int sent and > 0 ? sent : _store.Collection("PlatnosciPlatnosci").Count(p => ((string)p["Numer"])?.StartsWith(pattern + "/") == true) + 1;
        payment["Numer"] = $"{pattern}/{number}";
        return payment;
    }

    /// <summary>MediaMapy/HistoriaPolozeniaWzgledem: the positions registered (ZarejestrujPolozenie) for the object (Obiekt) in
    /// the order they came, each with its distance in km from the one before; the relative object's (a client's) GPS location
    /// when its record has one.</summary>
    private JObject PositionHistory(JObject query)
    {
        var positions = RecordQuery.Select(_store.Collection("MediaMapy.Polozenie"), new JObject { ["Obiekt"] = query?["Obiekt"]?.DeepClone() }, "MediaMapy.Polozenie").ToList();
        var history = new JArray(positions.Select((p, i) => new JObject
        {
            ["PolozenieDTO"] = new JObject { ["ID"] = p["ID"]?.DeepClone(), ["Data"] = p["Data"]?.DeepClone(), ["Dlugosc"] = p["Dlugosc"]?.DeepClone(), ["Szerokosc"] = p["Szerokosc"]?.DeepClone() },
            ["Odleglosc"] = i == 0 ? null : Kilometres(positions[i - 1], p),
        }));
        var relative = query?["ObiektWzgledem"] is JObject tid && (int?)tid["ID"] is int relativeId ? _store.Find("CRMKlienci", relativeId) : null;
        return new JObject
        {
            ["HistoriaPolozenia"] = history,
            ["LokalizacjaWzgledemDlugosc"] = relative?["LokalizacjaGpsDlugosc"]?.DeepClone(),
            ["LokalizacjaWzgledemSzerokosc"] = relative?["LokalizacjaGpsSzerokosc"]?.DeepClone(),
        };
    }

    private static double Kilometres(JObject from, JObject to)
    {
        double Radians(JToken degrees) => (double)degrees * Math.PI / 180;
        var dLat = Radians(to["Szerokosc"]) - Radians(from["Szerokosc"]);
        var dLon = Radians(to["Dlugosc"]) - Radians(from["Dlugosc"]);
        var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(Radians(from["Szerokosc"])) * Math.Cos(Radians(to["Szerokosc"])) * Math.Pow(Math.Sin(dLon / 2), 2);
        return 6371 * 2 * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>MagazynTowary/Lista asking the result prices (CenyWynikoweZapytanie) for a document, or for a client or none (a draft the
    /// server does not hold): each article's net price in the document's price group (else its client's, else the program's list price
    /// group, TowaryListaGrupaCen; a group the server does not hold, as group 0 of a client without one, is no group), less the
    /// client's discount (Upust), gross by the article's sale VAT rate (the stand-in keeps no individual prices).</summary>
    private JToken ArticlesWithResultPrices(JObject model, int? documentId, int? clientId)
    {
        var document = _store.Find("DokumentyDokumenty", documentId ?? 0);
        var client = _store.Find("CRMKlienci", (int?)document?["Klient1"]?["ID"] ?? (int?)document?["Klient1ID"] ?? clientId ?? 0);
        int? Held(int? group) => _store.Find("MagazynTowary.GrupyCen", group ?? 0) != null ? group : null;
        var group = Held((int?)document?["GrupaCen"]?["ID"]) ?? Held((int?)client?["GrupaCenID"]) ?? (int?)_store.Settings["Program"]?["TowaryListaGrupaCen"];
        var discount = (decimal?)client?["Upust"] ?? 0m;
        var asked = _store.Method("MagazynTowary", "Lista")["Pola"] is JObject fields ? Renamed(model, fields) : model; // its filter as the articles' list's (Grupy1ID: Grupa1ID)
        var records = ArticleStatesAndPrices(RecordQuery.Select(_store.Collection("MagazynTowary"), asked, "MagazynTowary").ToList(), model);
        foreach (var article in records)
        {
            var price = _store.Collection("MagazynTowary.Ceny").FirstOrDefault(p => (int?)p["TowarID"] == (int?)article["ID"] && (int?)p["GrupaCenID"] == group);
            if (price == null)
                continue;
            var net0 = (decimal)price["CenaNetto"];
            var net = Math.Round(net0 * (100 - discount) / 100, 2);
            article["CenyWynikowe"] = new JObject
            {
                ["CenaNetto0"] = net0, ["CenaNetto"] = net, ["Upust"] = discount, ["WalutaID"] = price["WalutaID"]?.DeepClone(),
                ["CenaBrutto"] = Math.Round(net * (100 + ((decimal?)article["VATSprzedaz"]?["Procent"] ?? 0)) / 100, 2)
            };
        }
        return Shape(records, model, "lista");
    }

    /// <summary>PlatnosciPlatnosci/DodajRozliczenieMaksymalne: settles a payment's open item (RozrachunekLewy, one of the payment's RozrachunkiID)
    /// with another one of the client's (RozrachunekPrawy, in "PlatnosciRozrachunki") by the most both leave open; the settlement
    /// ("PlatnosciPlatnosci.Rozliczenia") names the payment and the other item's document, of which both items count what remains (Accounts.cs).</summary>
    private JObject Settle(JObject model)
    {
        JObject Item(string side) => _store.Find("PlatnosciRozrachunki", (int?)model[side]?["ID"] ?? 0)
            ?? throw new ApiError(404, "NotFound", $"Nie ma rozrachunku {model[side]?["ID"]}");
        string Remained(JObject item) => (bool?)item["CzyStronaWn"] == true ? "WinienPozostalo" : "MaPozostalo";
        var left = Item("RozrachunekLewy");
        var right = Item("RozrachunekPrawy");
        var amount = Math.Min((decimal)left[Remained(left)], (decimal)right[Remained(right)]);
        var payment = _store.Collection("PlatnosciPlatnosci").FirstOrDefault(p => p["RozrachunkiID"] is JArray ids && ids.Any(i => (int)i == (int)left["ID"]));
        return new JObject { ["ID"] = Accounts.Settle(_store, (int?)payment?["ID"], right, amount) };
    }
}
