// Stands in for the remote API's mobile reports (InterfejsyRaporty): their results (WynikMobilny), definitions
// (DefinicjeMobilne) and the display text of chosen rows (NazwaWyswietlana). A report (its definition in
// "InterfejsyRaporty.DefinicjeMobilne", by package and template: Paczka, SzablonID) reports on the stored records its name
// (the definition's Raport) tells: Klienci and KlienciZadluzenie the clients (ID, Kod, Nazwa, Zadluzenie as Accounts.cs counts it,
// Miejscowosc), ZdarzeniaStatus the events (ID, Temat, Klient: its client's code, KlientID, Status: by its realization state).
// The query's arguments (Argumenty: the filter's name and value, a list of values parted by commas) keep the rows whose
// column of that name holds one of the values, or for a filter with a dictionary (Dane) the value the key stands for; an
// argument naming no column filters nothing. TekstWyszukiwany keeps the rows with a value holding the text; Strona gives
// the page. A row goes out as its ID and the view's columns.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class ReportApi
{
    private readonly RecordStore _store;

    public ReportApi(RecordStore store)
    {
        _store = store;
    }

    /// <summary>InterfejsyRaporty/DefinicjeMobilne: the definitions of the reports whose Raport agrees with each field the query sets
    /// (Paczka, Raport: the report's name, SzablonID).</summary>
    public JArray Definitions(JObject query)
    {
        var asked = new[] { "Paczka", "Raport", "SzablonID" }.Where(f => query?[f] is JValue { Value: not null }).ToList();
        return new JArray(_store.Collection("InterfejsyRaporty.DefinicjeMobilne")
            .Where(d => asked.All(f => d["Raport"]?[f]?.ToString() == query[f].ToString())).Select(d => d.DeepClone()));
    }

    /// <summary>InterfejsyRaporty/NazwaWyswietlana: the display text of the rows (Klucze: their IDs) of the report (Paczka and Raport,
    /// as its definition's Raport names it): each row's value in the first column of the report's view, parted by commas.</summary>
    public string DisplayName(JObject query)
    {
        var definition = _store.Collection("InterfejsyRaporty.DefinicjeMobilne").FirstOrDefault(d => d["Raport"] is JObject r
            && (string)r["Paczka"] == (string)query?["Paczka"] && (string)r["Raport"] == (string)query?["Raport"])
            ?? throw new ApiError(404, "NotFound", $"Nie ma raportu {query?["Paczka"]}/{query?["Raport"]}");
        var column = (string)definition["Widok"]?["Elementy"]?.FirstOrDefault()?["KolumnaID"];
        var rows = Rows(definition);
        var keys = (query["Klucze"] as JArray ?? new JArray()).Select(k => k.ToString()).ToList();
        return string.Join(", ", keys.Select(k => rows.FirstOrDefault(r => r["ID"]?.ToString() == k)).Where(r => r != null).Select(r => r[column]?.ToString()));
    }

    /// <summary>The stored record of the collection (a report's definition) of the package and template that key names.</summary>
    private JObject Stored(string collection, JToken key) => _store.Collection(collection)
        .FirstOrDefault(r => (string)r["Paczka"] == (string)key?["Paczka"] && (int?)r["SzablonID"] == (int?)key?["SzablonID"]);

    /// <summary>The columns of the report's view.</summary>
    private static List<string> View(JObject definition) =>
        (definition?["Widok"]?["Elementy"] as JArray)?.Select(e => (string)e["KolumnaID"]).ToList() ?? new List<string>();

    /// <summary>The rows of a report, each by its columns' names, from the stored records it reports on.</summary>
    private List<Dictionary<string, JToken>> Rows(JObject definition)
    {
        static Dictionary<string, JToken> Row(params (string name, JToken value)[] values) =>
            values.ToDictionary(v => v.name, v => v.value?.DeepClone(), StringComparer.OrdinalIgnoreCase);
        return (string)definition["Raport"]?["Raport"] switch
        {
            "Klienci" or "KlienciZadluzenie" => _store.Collection("CRMKlienci").Select(c => Row(("ID", c["ID"]), ("Kod", c["Kod"]), ("Nazwa", c["Nazwa"]),
                ("Zadluzenie", c["Zadluzenie"]), ("Miejscowosc", c["Adres"]?["Miejscowosc"]))).ToList(),
            "ZdarzeniaStatus" => _store.Collection("CRMZdarzenia").Select(e => Row(("ID", e["ID"]), ("Temat", e["Temat"]),
                ("Klient", _store.Find("CRMKlienci", (int?)e["KlientID"] ?? 0)?["Kod"]), ("KlientID", e["KlientID"]), ("Status", Status(e)))).ToList(),
            _ => throw new ApiError(404, "NotFound", $"Raport {definition["Raport"]?["Raport"]} nie ma danych")
        };
    }

    /// <summary>An event's status as the report names it (its Status filter's texts): by the event's realization state, whichever of its names it holds.</summary>
    private static string Status(JObject record) => (string)record["StanRealizacji"] switch
    {
        "Wykonane" or "Zrealizowane" or "Executed" or "Done" or "1" => "Zakończone",
        "Anulowane" or "Canceled" or "2" => "Anulowane",
        _ => "W realizacji" // open (WRealizacji, Otwarte, ToDo: one state)
    };

    public JObject Result(JObject query)
    {
        query ??= new JObject();
        var definition = Stored("InterfejsyRaporty.DefinicjeMobilne", query)
            ?? throw new ApiError(404, "NotFound", $"Nie ma raportu {query["Paczka"]}/{query["SzablonID"]}");
        var view = View(definition);
        var rows = Rows(definition);

        foreach (var argument in (query["Argumenty"] as JArray ?? new JArray()).OfType<JObject>())
        {
            var name = (string)argument["Klucz"];
            var values = ((string)argument["Wartosc"] ?? "").Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            var dictionary = (definition?["Filtry"] as JArray)?.OfType<JObject>().FirstOrDefault(f => (string)f["Nazwa"] == name)?["Dane"] as JArray;
            if (dictionary != null)
                values = values.Concat(dictionary.Where(d => values.Contains((string)d["Klucz"])).Select(d => (string)d["Wartosc"])).ToList();
            if (values.Count > 0 && name != null)
                rows = rows.Where(r => !r.ContainsKey(name) || values.Any(v => string.Equals(r[name]?.ToString(), v, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        var text = (string)query["TekstWyszukiwany"];
        if (!string.IsNullOrEmpty(text))
            rows = rows.Where(r => r.Values.Any(v => v != null && v.ToString().Contains(text, StringComparison.OrdinalIgnoreCase))).ToList();

        var page = query["Strona"] as JObject;
        var index = (int?)page?["Indeks"] ?? 0;
        var count = (int?)page?["LiczbaRekordow"] ?? 0;
        var shown = rows.Skip(index).Take(count > 0 ? count : int.MaxValue)
            .Select(r => new JArray(new[] { "ID" }.Concat(view).Select(n => r.TryGetValue(n, out var v) ? v?.DeepClone() : null)));

        return new JObject
        {
            ["Paczka"] = definition["Paczka"]?.DeepClone(),
            ["SzablonID"] = definition["SzablonID"]?.DeepClone(),
            ["Dane"] = new JObject { ["LiczbaWszystkichRekordow"] = rows.Count, ["Rekordy"] = new JArray(shown) }
        };
    }
}
