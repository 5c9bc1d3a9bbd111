// Stands in for the remote API's server-defined views (InterfejsyWidoki/Nawiguj), which the collector shows. The views
// are records of "InterfejsyWidoki.Widoki": Adres, Tytul, CzyObslugujeSkaner, Elementy (as the app draws them), Nadrzedny
// (the view that view://cancel returns to) and Skan (what a scanned code looks up: the collection Kolekcja, searched in
// the fields Pola; the list element Lista that shows the record found, one row per entry of Wiersze - Nazwa and the
// record's field Pole; the messages Znaleziono / NieZnaleziono, where {Pole} gives the record's field and {kod} the code).
// An action names what the user did: none (the view as defined), view://goto?adres=X (another view), view://cancel (the
// parent view), view://scan?code=C (the code looked up: the record's rows and a short success message with its sound, or
// an error message; on a view that reads no codes, a short warning).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class ViewsApi
{
    private const string Views = "InterfejsyWidoki.Widoki";
    private readonly RecordStore _store;

    public ViewsApi(RecordStore store)
    {
        _store = store;
    }

    public JObject Navigate(JObject query)
    {
        var view = Find((string)query?["Adres"]);
        var action = (string)query["Akcja"] ?? "";
        var argument = Regex.Match(action, @"[?&](?:adres|code)=([^&]*)");
        var value = argument.Success ? Uri.UnescapeDataString(argument.Groups[1].Value) : null;

        if (action.StartsWith("view://goto", StringComparison.OrdinalIgnoreCase))
            return Render(Find(value), query);
        if (action.Equals("view://cancel", StringComparison.OrdinalIgnoreCase))
            return Render(view["Nadrzedny"] != null ? Find((string)view["Nadrzedny"]) : view, query);
        if (action.StartsWith("view://scan", StringComparison.OrdinalIgnoreCase))
            return view["Skan"] is JObject scan ? Scan(Render(view, query), scan, value ?? "") : Warn(Render(view, query), $"Widok {view["Tytul"]} nie odczytuje kodów");
        if (action.Length > 0)
            throw new ApiError(400, "BadRequest", $"Widok {view["Adres"]} nie obsługuje akcji {action}");
        return Render(view, query);
    }

    private JObject Find(string address) =>
        _store.Collection(Views).FirstOrDefault(v => string.Equals((string)v["Adres"], address, StringComparison.OrdinalIgnoreCase))
        ?? throw new ApiError(404, "NotFound", $"Nie ma widoku {address}");

    /// <summary>The view as the app receives it: its own fields, the context the app sent, no messages.</summary>
    private static JObject Render(JObject view, JObject query)
    {
        var result = (JObject)view.DeepClone();
        result.Remove("Nadrzedny");
        result.Remove("Skan");
        result["Elementy"] ??= new JArray();
        result["Kontekst"] = query["Kontekst"]?.DeepClone() ?? new JArray();
        return result;
    }

    private JObject Scan(JObject view, JObject scan, string code)
    {
        var fields = (scan["Pola"] as JArray)?.Select(f => (string)f).ToList() ?? new() { "ID" };
        var record = _store.Collection((string)scan["Kolekcja"])
            .FirstOrDefault(r => fields.Any(f => string.Equals((string)RecordStore.Field(r, f), code, StringComparison.OrdinalIgnoreCase)));
        var list = view["Elementy"].OfType<JObject>().FirstOrDefault(e => (string)e["ID"] == (string)scan["Lista"]);
        if (list?["Dane"] is JObject data)
            data["Dane"] = new JArray(record == null ? Enumerable.Empty<JObject>() : scan["Wiersze"].OfType<JObject>().Select(row => new JObject
            {
                ["Wartosci"] = new JArray((string)row["Nazwa"], (string)RecordStore.Field(record, (string)row["Pole"]))
            }));
        view["Komunikaty"] = new JArray(record == null
            ? new JObject { ["Typ"] = "Blad", ["Tekst"] = Text((string)scan["NieZnaleziono"], null, code) }
            : new JObject { ["Typ"] = "Sukces", ["Tekst"] = Text((string)scan["Znaleziono"], record, code), ["CzasWyswietlania"] = "2", ["Tytul"] = view["Tytul"]?.DeepClone() });
        return view;
    }

    private static JObject Warn(JObject view, string text)
    {
        view["Komunikaty"] = new JArray(new JObject { ["Typ"] = "Ostrzezenie", ["Tekst"] = text, ["CzasWyswietlania"] = "2", ["Tytul"] = view["Tytul"]?.DeepClone() });
        return view;
    }

    private static string Text(string template, JObject record, string code) =>
        Regex.Replace(template ?? "{kod}", @"\{(\w+)\}", m => m.Groups[1].Value == "kod" ? code : (string)RecordStore.Field(record, m.Groups[1].Value) ?? "");
}
