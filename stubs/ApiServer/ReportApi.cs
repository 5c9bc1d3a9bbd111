// Stands in for the remote API's mobile report results (InterfejsyRaporty/WynikMobilny): a report's rows are kept in
// "InterfejsyRaporty.WynikMobilny" under its package and template (Paczka, SzablonID; Dane.Rekordy, each row a list of
// values). The values are named by the result's "Kolumny", else by ID and the columns of the report's view (its
// definition in "InterfejsyRaporty.DefinicjeMobilne"). The query's arguments (Argumenty: the filter's name and value,
// a list of values parted by commas) keep the rows whose column of that name holds one of the values, or for a filter
// with a dictionary (Dane) the value the key stands for; an argument naming no column filters nothing. TekstWyszukiwany keeps the
// rows with a value holding the text; Strona gives the page. A row goes out as its ID and the view's columns.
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

    public JObject Result(JObject query)
    {
        query ??= new JObject();
        bool Same(JObject r) => (string)r["Paczka"] == (string)query["Paczka"] && (int?)r["SzablonID"] == (int?)query["SzablonID"];
        var result = _store.Collection("InterfejsyRaporty.WynikMobilny").FirstOrDefault(Same)
            ?? throw new ApiError(404, "NotFound", $"Nie ma raportu {query["Paczka"]}/{query["SzablonID"]}");
        var definition = _store.Collection("InterfejsyRaporty.DefinicjeMobilne").FirstOrDefault(Same);
        var view = (definition?["Widok"]?["Elementy"] as JArray)?.Select(e => (string)e["KolumnaID"]).ToList() ?? new List<string>();
        var names = (result["Kolumny"] as JArray)?.Select(n => (string)n).ToList() ?? new[] { "ID" }.Concat(view).ToList();

        var rows = (result["Dane"]?["Rekordy"] as JArray ?? new JArray()).OfType<JArray>()
            .Select(r => names.Select((n, i) => (n, v: i < r.Count ? r[i] : null)).ToDictionary(x => x.n, x => x.v, StringComparer.OrdinalIgnoreCase))
            .ToList();

        foreach (var argument in (query["Argumenty"] as JArray ?? new JArray()).OfType<JObject>())
        {
            var name = (string)argument["Klucz"];
            var values = ((string)argument["Wartosc"] ?? "").Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
            var dictionary = (definition?["Filtry"] as JArray)?.OfType<JObject>().FirstOrDefault(f => (string)f["Nazwa"] == name)?["Dane"] as JArray;
            if (dictionary != null)
                values = values.Concat(dictionary.Where(d => values.Contains((string)d["Klucz"])).Select(d => (string)d["Wartosc"])).ToList();
            if (values.Count > 0 && names.Contains(name, StringComparer.OrdinalIgnoreCase))
                rows = rows.Where(r => values.Any(v => string.Equals(r[name]?.ToString(), v, StringComparison.OrdinalIgnoreCase))).ToList();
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
            ["Paczka"] = result["Paczka"]?.DeepClone(),
            ["SzablonID"] = result["SzablonID"]?.DeepClone(),
            ["Dane"] = new JObject { ["LiczbaWszystkichRekordow"] = rows.Count, ["Rekordy"] = new JArray(shown) }
        };
    }
}
