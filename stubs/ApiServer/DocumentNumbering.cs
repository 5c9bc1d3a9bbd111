// Stands in for the server's numbering of a document added through the API (DokumentyDokumenty/Dodaj*): the next number of
// the document's kind and series (the highest of that kind and series, a document read without a number counting as one),
// the year, and the full number the app lists (NumerPelny) in the form the app's offline numbering gives its own documents:
// number/series/year (two digits)/kind's code ("DokumentyDokumenty.Rodzaje"), without the series when there is none.
// An order added through the API (CRMProcesy/Dodaj & co.) is numbered (ZlecenieNumer) as the seed's orders are: its kind's code
// (ZL service, ZP production, PR process, PJ project), the next number of that kind (after the highest of its orders), the year (PR/2/2026).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public static class DocumentNumbering
{
    public static void Number(RecordStore store, JObject record)
    {
        if (!string.IsNullOrEmpty((string)record["NumerPelny"]))
            return;
        var kind = (int?)record["RodzajID"];
        var series = ((string)record["Seria"] ?? "").Trim();
        var same = store.Collection("DokumentyDokumenty").Where(d => (int?)d["RodzajID"] == kind && ((string)d["Seria"] ?? "").Trim() == series).ToList();
        var number = Math.Max(same.Count, same.Select(d => (int?)d["Numer"] ?? 0).DefaultIfEmpty(0).Max()) + 1;
        var year = record["Data1"]?.Type == JTokenType.Date ? ((DateTime)record["Data1"]).Year : DateTime.Now.Year;
        var code = (string)store.Collection("DokumentyDokumenty.Rodzaje").FirstOrDefault(k => (int?)k["ID"] == kind)?["Kod"] ?? kind?.ToString();
        record["Numer"] = number;
        record["Rok"] = year;
        record["NumerPelny"] = string.Join("/", new[] { number.ToString(), series, (year % 100).ToString("00"), code }.Where(p => p != ""));
    }

    private static readonly Dictionary<int, string> OrderCodes = new() { [0] = "ZL", [1] = "ZP", [2] = "PR", [5] = "PJ" }; // by the order's kind (BazoweZlecenia's Typ)

    public static void Order(RecordStore store, string collection, JObject record, int kind)
    {
        var number = store.Collection(collection).Select(o => int.TryParse(((string)o["ZlecenieNumer"])?.Split('/').ElementAtOrDefault(1), out var n) ? n : 0).Max() + 1;
        record["ZlecenieNumer"] = $"{OrderCodes[kind]}/{number}/{DateTime.Now.Year}";
    }
}
