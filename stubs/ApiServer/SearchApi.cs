// Stands in for the remote API's searches over the stored records. The universal search (Wyszukiwarka/Szukaj) finds the
// clients, events and documents whose text fields (an address's too) hold the asked text (Zapytanie), each with the link
// the app routes to its card (talteza://crm/clients/show?id=n, talteza://crm/events/show?id=n, talteza://documents/show?id=n).
// The phone search (CRMTelefony/Szukaj) finds the owners of the stored phone numbers ("CRMTelefony") that hold the asked
// digits, or that the asked number ends with (a number asked or stored without the country's 48): clients (Typ 1) and
// client people (Typ 35, with their default client), named as their records are now.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class SearchApi
{
    private const string Clients = "CRMKlienci";
    private static readonly HashSet<string> s_clientTypes = new() { "Klient", "Client", "Kontakt", "KONTRAHENT", "1" };
    private static readonly HashSet<string> s_personTypes = new() { "PersonContact", "KontaktOsoba", "35" };

    private readonly RecordStore _store;

    public SearchApi(RecordStore store)
    {
        _store = store;
    }

    /// <summary>Wyszukiwarka/Szukaj: the found clients, events and documents (Grupa, Tytul, Opis, Link).</summary>
    public JArray Search(JObject model)
    {
        var text = (string)model?["Zapytanie"];
        if (string.IsNullOrWhiteSpace(text))
            return new JArray();
        var query = new JObject { ["FiltrUniwersalny"] = text.Trim() };
        IEnumerable<JObject> Found(string collection) => RecordQuery.Select(_store.Collection(collection), query, collection);
        string Address(JToken a) => string.Join(", ", new[] { (string)a?["Miejscowosc"], $"{a?["Ulica"]} {a?["NrDomu"]}".Trim() }.Where(p => !string.IsNullOrEmpty(p)));
        return new JArray(Found(Clients).Select(c => Result("Klienci", c["Nazwa"], string.Join(", ", new[] { (string)c["Kod"], Address(c["Adres"]) }.Where(p => !string.IsNullOrEmpty(p))), "crm/clients", c))
            .Concat(Found("CRMZdarzenia").Select(e => Result("Zdarzenia", e["Temat"], ClientName(e, "Klient"), "crm/events", e)))
            .Concat(Found("DokumentyDokumenty").Select(d => Result("Dokumenty", d["NumerPelny"], ClientName(d, "Klient1"), "documents", d))));
    }

    /// <summary>CRMTelefony/Szukaj: the owners of the numbers that agree with the asked one (NumerZnormalizowany).</summary>
    public List<JObject> Phones(JObject model)
    {
        var asked = Digits((string)model?["NumerZnormalizowany"]);
        var found = new List<JObject>();
        if (asked.Length == 0)
            return found;
        foreach (var phone in _store.Collection("CRMTelefony"))
        {
            var numbers = new[] { Digits((string)phone["NumerZnormalizowany"]), Digits((string)phone["Numer"]) }.Where(n => n.Length > 0);
            if (!numbers.Any(n => n.Contains(asked) || asked.EndsWith(n)))
                continue;
            var type = phone["ObiektPowiazanyDataTyp"]?.ToString();
            var ownerId = (int?)phone["ObiektPowiazanyID"] ?? 0;
            JObject owner = null;
            if (s_clientTypes.Contains(type) && _store.Find(Clients, ownerId) is { } client)
                owner = new JObject { ["ID"] = ownerId, ["Typ"] = 1, ["Nazwa"] = client["Nazwa"]?.DeepClone() };
            else if (s_personTypes.Contains(type) && _store.Find("CRMOsobyKlienta", ownerId) is { } person)
                owner = new JObject
                {
                    ["ID"] = ownerId, ["Typ"] = 35, ["Nazwa"] = $"{person["Imie"]} {person["Nazwisko"]}".Trim(),
                    ["ObiektPowiazanyId"] = person["KlientDomyslnyID"]?.DeepClone(), ["ObiektPowiazanyTyp"] = (int?)person["KlientDomyslnyID"] == null ? null : (int?)1,
                    ["ObiektPowiazanyNazwa"] = _store.Find(Clients, (int?)person["KlientDomyslnyID"] ?? 0)?["Nazwa"]?.DeepClone()
                };
            if (owner != null && !found.Any(f => (int)f["Typ"] == (int)owner["Typ"] && (int)f["ID"] == ownerId))
                found.Add(owner);
        }
        return found;
    }

    private static JObject Result(string group, JToken title, string description, string area, JObject record) => new()
    {
        ["Grupa"] = group, ["Tytul"] = title?.DeepClone(), ["Opis"] = description, ["Link"] = $"talteza://{area}/show?id={record["ID"]}"
    };

    private string ClientName(JObject record, string client) =>
        (string)record[client + "Nazwa"] ?? (string)_store.Find(Clients, (int?)record[client + "ID"] ?? 0)?["Nazwa"];

    private static string Digits(string number) => new((number ?? "").Where(char.IsDigit).ToArray());
}
