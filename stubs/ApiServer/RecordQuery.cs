// Stands in for the product's remote API server: how a query DTO selects records. Each field the query sets is a
// condition: FiltrUniwersalny (and the universal search's Zapytanie) searches the text fields, and those of a nested
// object (the address); a field the record has must be equal (or, for a list, contain the record's value; for an
// object, agree in the fields both have); a list
// named in the plural of a field (Adresy: Adres) holds the field's value; a list of IDs named after the records
// (KlienciID on clients, MaileID on mails) or after a field of the record (DokumentyID on positions: DokumentID) selects by it, as does a
// list of references ({ID}: Dokumenty on the realization report); a reference's DataType is its type (WlascicielTypDanych);
// Aktywni asks for the records' CzyAktywna; DataOd/DataDo (OkresOd/OkresDo) for the records whose date (an event's start to end) meets the
// interval; a data type's name matches its other names (DataTypeNames). A record without a field that other records of the
// collection hold has no value for it (the client sends no nulls): it matches no value asked but an enum's zero, Brak (a client
// saved without a NIP is no client of the NIP asked). Fields no record has, and paging, sorting and return-field options, select nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public static class RecordQuery
{
    private static readonly HashSet<string> s_options = new(StringComparer.OrdinalIgnoreCase)
    {
        "Strona", "Cursor", "CursorNazwa", "Limit", "TylkoPodsumowanie", "Wersja", "TrybOnline"
    };

    // the names (and the number) the client's enum gives one data type: the server reads any of them as the type
    private static readonly string[][] s_dataTypes = new[]
    {
        "8 DocumentHeader DokHandlowy Dokument FinanseDokument", "10 Artykul MagazynTowar TOWAR Towar Towary", "16 Event ZDARZENIE Zdarzenie",
        "20 GrupaCen GrupaCennikowaTowaru GrupaCenowa", "32 ZleceniaWBazieAllaren Zlecenie", "1052 RejestrKasowy",
    }.Select(x => x.Split(' ')).ToArray();

    /// <summary>Every name of the data type that <paramref name="name"/> names (the name alone when it is none of those).</summary>
    public static string[] DataTypeNames(string name) => s_dataTypes.FirstOrDefault(x => x.Contains(name)) ?? new[] { name };

    public static IEnumerable<JObject> Select(IEnumerable<JObject> records, JToken query, string collection)
    {
        if (query is JValue id && id.Type == JTokenType.Integer)
            return records.Where(r => (long?)RecordStore.Field(r, "ID") == (long)id);
        if (query is JValue key && key.Type == JTokenType.String)
            return records.Where(r => (string)RecordStore.Field(r, "ID") == (string)key);
        if (query is not JObject q)
            return records;
        var conditions = q.Properties().Where(p => !IsOption(p.Name) && !IsEmpty(p.Value)).ToList();
        var list = records.ToList();
        var held = new HashSet<string>(list.SelectMany(r => r.Properties().Select(p => p.Name)), StringComparer.OrdinalIgnoreCase);
        var references = new HashSet<string>(list.SelectMany(r => r.Properties().Where(IsReference).Select(p => p.Name)), StringComparer.OrdinalIgnoreCase);
        return list.Where(r => conditions.All(c => Matches(r, c.Name, c.Value, collection, held, references)));
    }

    public static bool IsEmpty(JToken value) => value.Type switch
    {
        JTokenType.Null or JTokenType.Undefined => true,
        JTokenType.Boolean => !(bool)value,
        JTokenType.Integer => (long)value == 0,
        JTokenType.Float => (double)value == 0,
        JTokenType.String => string.IsNullOrEmpty((string)value),
        JTokenType.Date => (DateTime)value == default,
        JTokenType.Array => !value.HasValues,
        JTokenType.Object => !((JObject)value).Properties().Any(p => !IsEmpty(p.Value)),
        _ => false
    };

    private static bool IsOption(string name) =>
        s_options.Contains(name) || name.StartsWith("Sortowanie", StringComparison.OrdinalIgnoreCase) || name.StartsWith("ZwracanePola", StringComparison.OrdinalIgnoreCase);

    private static bool IsReference(JProperty property) => property.Value.Type is JTokenType.Object or JTokenType.Null;

    private static bool Matches(JObject record, string name, JToken value, string collection, HashSet<string> held, HashSet<string> references)
    {
        if (name.Equals("FiltrUniwersalny", StringComparison.OrdinalIgnoreCase) || name.Equals("Zapytanie", StringComparison.OrdinalIgnoreCase))
            return record.Properties().Select(p => p.Value).Concat(record.Properties().Select(p => p.Value).OfType<JObject>().SelectMany(o => o.PropertyValues())) // an address's fields too
                .Any(v => v.Type == JTokenType.String && ((string)v).Contains((string)value, StringComparison.OrdinalIgnoreCase));

        if (Regex.IsMatch(name, "^(Data|Okres)(Od|Do)$", RegexOptions.IgnoreCase)) // a payment's OkresOd/OkresDo too
            return InInterval(record, name, (DateTime)value, held);

        var field = RecordStore.Field(record, name);
        if (field == null && value is JArray && name.EndsWith("ID", StringComparison.OrdinalIgnoreCase))
            field = IdField(record, name.Substring(0, name.Length - 2), collection);
        if (field == null && value is JArray && name.Length > 1 && "yie".Contains(name[^1])) // Adresy: the values of the record's Adres
            field = RecordStore.Field(record, name[..^1]);
        if (field == null && value is JArray)
            field = IdField(record, name, collection);
        if (field == null && value is JObject reference && RecordStore.Field(reference, "ID") is JToken refId)
            return Matches(record, name + "ID", refId, collection, held, references)
                && (RecordStore.Field(reference, "DataType") is not JToken type || Matches(record, name + "DataTyp", type, collection, held, references));
        if (field == null && name.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && RecordStore.Field(record, name.Substring(0, name.Length - 2)) is JObject nested)
            field = RecordStore.Field(nested, "ID");
        if (field == null && name.Length > 7 && name.EndsWith("ID", StringComparison.OrdinalIgnoreCase) && value is not JArray) // ZleceniaID = n: the record's reference Zlecenie {ID} (or none, as without the one others hold)
            field = record.Properties().Where(p => p.Name.StartsWith(name.Substring(0, 5), StringComparison.OrdinalIgnoreCase) && IsReference(p))
                .Select(p => p.Value is JObject reference ? RecordStore.Field(reference, "ID") : p.Value).FirstOrDefault()
                ?? (references.Any(r => r.StartsWith(name.Substring(0, 5), StringComparison.OrdinalIgnoreCase)) ? JValue.CreateNull() : null);
        if (field == null && Regex.Match(name, "^(.+?)(TypDanych|DataTyp)$", RegexOptions.IgnoreCase) is { Success: true } typed
            && RecordStore.Field(record, typed.Groups[1].Value) is JObject owner) // WlascicielTypDanych: the type of the record's reference Wlasciciel
            field = RecordStore.Field(owner, "DataType");
        if (field == null && name.StartsWith("Aktywn", StringComparison.OrdinalIgnoreCase)) // Aktywni: true selects the active records (CzyAktywna)
            field = record.Properties().FirstOrDefault(p => p.Name.StartsWith("CzyAktywn", StringComparison.OrdinalIgnoreCase))?.Value;
        if (field == null)
            return !held.Contains(name) || value.Type == JTokenType.String && (string)value == "Brak";

        if (value is JArray list)
            return list.Any(v => Same(field, v));
        return Same(field, value);
    }

    /// <summary>DataOd/DataDo (a payment's OkresOd/OkresDo): the record's time, from its date (an event's or order's start, a document's Data1, a service order's
    /// DataRozpoczeciaRealizacji, a base order's DataRozpoczecia, a payment's DataOperacji) to an event's end (DataCzasZakonczenia; else the date), meets the interval
    /// (DataDo, the app's interval end, is outside it: November's ends on 1 December, 00:00); a date or end that a record has none of
    /// reaches everything (as the app's offline AddIntervalIntersects); a collection without dates keeps all.</summary>
    private static bool InInterval(JObject record, string name, DateTime value, HashSet<string> held)
    {
        if (new[] { "DataCzasRozpoczecia", "Data1", "DataRozpoczeciaRealizacji", "DataRozpoczecia", "DataOperacji" }.FirstOrDefault(held.Contains) is not string date)
            return true;
        var start = (DateTime?)RecordStore.Field(record, date);
        var end = held.Contains("DataCzasZakonczenia") ? (DateTime?)RecordStore.Field(record, "DataCzasZakonczenia") : start;
        return name.EndsWith("Od", StringComparison.OrdinalIgnoreCase) ? end == null || end >= value : start == null || start < value;
    }

    /// <summary>"Klienci" in CRMKlienci, "Pozycje" in DokumentyDokumenty.Pozycje: the record's own ID; "Dokumenty" on a position: its DokumentID.</summary>
    private static JToken IdField(JObject record, string stem, string collection)
    {
        var prefix = stem.Length > 5 ? stem.Substring(0, 5) : stem;
        var own = collection.Split('.')[0];
        if (stem.Equals("ID", StringComparison.OrdinalIgnoreCase) || stem.Length == 0)
            return RecordStore.Field(record, "ID");
        var related = record.Properties().FirstOrDefault(p => p.Name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && p.Name.EndsWith("ID", StringComparison.OrdinalIgnoreCase));
        if (related != null)
            return related.Value;
        if ((own.Contains(prefix, StringComparison.OrdinalIgnoreCase) || stem.Length > 3 && own.EndsWith(stem[..^1], StringComparison.OrdinalIgnoreCase)
            || prefix.Equals("Zlece", StringComparison.OrdinalIgnoreCase) && own is "CRMProcesy" or "CRMProjekty") && !collection.Contains('.')) // MaileID on "CRMMail"; ZleceniaID on a process or project, an order
            return RecordStore.Field(record, "ID");
        if (collection.Contains('.') && collection.Split('.')[^1].StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) // PozycjeID on "DokumentyDokumenty.Pozycje"
            return RecordStore.Field(record, "ID");
        return null;
    }

    private static bool Same(JToken field, JToken value)
    {
        if (field is JArray values)
            return values.Any(v => Same(v, value));
        if (field is JObject fields && value is JObject asked) // a nested condition (Wlasciciel): the fields it sets
            return asked.Properties().Where(p => !IsEmpty(p.Value)).All(p => RecordStore.Field(fields, p.Name) is not JToken f || Same(f, p.Value));
        if (value is JObject reference && RecordStore.Field(reference, "ID") is JToken referenceId) // a record asked by its reference ({ID}): its ID field
            return Same(field, referenceId);
        if (field.Type == JTokenType.String || value.Type == JTokenType.String)
            return string.Equals(field.ToString(), value.ToString(), StringComparison.OrdinalIgnoreCase) || DataTypeNames(field.ToString()).Contains(value.ToString());
        return JToken.DeepEquals(field, value) || field.Type != JTokenType.Object && value.Type != JTokenType.Object && field.ToString() == value.ToString();
    }

    /// <summary>The page that Strona asks for; the whole list when it asks for none.</summary>
    public static List<JObject> Page(List<JObject> records, JToken query)
    {
        var page = (query as JObject)?["Strona"] as JObject;
        if (page == null)
            return records;
        var index = (int?)page["Indeks"] ?? 0;
        var count = (int?)page["LiczbaRekordow"] ?? 0;
        return records.Skip(index).Take(count > 0 ? count : int.MaxValue).ToList();
    }
}
