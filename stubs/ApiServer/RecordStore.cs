// Stands in for the product's remote API server: its database. Records per controller (and per controller.method
// where a method reads its own set) kept as JSON objects, loaded at start from the data file:
// { "Ustawienia": {...}, "Metody": { "Controller.Method": {...} }, "Kolekcje": { "Controller[.Method]": [ records ] } }.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class RecordStore
{
    private readonly Dictionary<string, List<JObject>> _collections = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, JObject> _methods = new(StringComparer.OrdinalIgnoreCase);

    private RecordStore(JObject data)
    {
        Settings = data["Ustawienia"] as JObject ?? new JObject();
        foreach (var p in (data["Metody"] as JObject ?? new JObject()).Properties())
            _methods[p.Name] = (JObject)p.Value;
        foreach (var p in (data["Kolekcje"] as JObject ?? new JObject()).Properties())
            _collections[p.Name] = p.Value.Children<JObject>().ToList();
    }

    public static RecordStore Load(string file) => new(Dated(JObject.Parse(File.ReadAllText(file))));

    /// <summary>The records' dates moved by the whole weeks from the data's week (Ustawienia.TydzienDanych, a day of it) to the
    /// current one, a week starting on the culture's first day as the app's lists count it: the data dated from the day it is loaded.</summary>
    private static JObject Dated(JObject data)
    {
        if (data["Ustawienia"]?["TydzienDanych"] is not JValue { Type: JTokenType.Date } week || data["Kolekcje"] is not JObject records)
            return data;
        static DateTime WeekStart(DateTime day) => day.Date.AddDays(-((7 + (day.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek)) % 7));
        var days = (WeekStart(DateTime.Today) - WeekStart((DateTime)week)).Days;
        foreach (var date in records.Descendants().OfType<JValue>().Where(v => v.Type == JTokenType.Date).ToList())
            date.Value = ((DateTime)date).AddDays(days);
        return data;
    }

    public object SyncRoot { get; } = new();

    /// <summary>Server settings: API login, password and key, database hash, the app settings it hands out.</summary>
    public JObject Settings { get; }

    /// <summary>What the data file says of a method: its collection ("Kolekcja"), kind ("Rodzaj") or result ("Wynik").</summary>
    public JObject Method(string controller, string method) =>
        _methods.TryGetValue(controller + "." + method, out var info) ? info : new JObject();

    public List<JObject> Collection(string name)
    {
        if (!_collections.TryGetValue(name, out var records))
            _collections[name] = records = new List<JObject>();
        return records;
    }

    public JObject Find(string collection, int id) =>
        Collection(collection).FirstOrDefault(r => (int?)Field(r, "ID") == id);

    public int Add(string collection, JObject record)
    {
        var records = Collection(collection);
        var id = records.Select(r => (int?)Field(r, "ID") ?? 0).DefaultIfEmpty(0).Max() + 1;
        record = Flatten(record);
        record["ID"] = id;
        records.Add(record);
        return id;
    }

    public bool Update(string collection, JObject changes)
    {
        var id = (int?)Field(changes, "ID") ?? throw new ApiError(400, "BadRequest", "Brak ID aktualizowanego rekordu");
        var record = Find(collection, id);
        if (record == null)
            return false;
        foreach (var p in Flatten(changes).Properties())
            if (p.Value.Type != JTokenType.Null)
                record[p.Name] = p.Value.DeepClone();
        return true;
    }

    public int Delete(string collection, Func<JObject, bool> match) => Collection(collection).RemoveAll(r => match(r));

    /// <summary>A field by name, whatever its letter case (the DTOs spell ID, Id, NIP and Nip).</summary>
    public static JToken Field(JObject record, string name) => record.GetValue(name, StringComparison.OrdinalIgnoreCase);

    /// <summary>A reference {ID: n} under "Klient" is kept also as "KlientID": n, the way the lists return it.</summary>
    private static JObject Flatten(JObject record)
    {
        var copy = (JObject)record.DeepClone();
        foreach (var p in record.Properties())
            if (p.Value is JObject reference && reference["ID"] is JValue id && id.Type == JTokenType.Integer && Field(copy, p.Name + "ID") == null)
                copy[p.Name + "ID"] = id.DeepClone();
        return copy;
    }
}
