// Stands in for the remote API's report of an order's realization (DokumentyDokumenty/InformacjeORealizacjiZamowien): for
// each position of the asked documents (Dokumenty), its ordered quantity, the quantity of its article on the documents
// generated from the order (its "Generowane" links in "DokumentyDokumenty.Powiazane"), the quantity cancelled on the
// position (IloscAnulowana) and what remains, with the position's net value, article, unit and currency.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public static class OrderRealization
{
    private const string Positions = "DokumentyDokumenty.Pozycje";

    public static JArray Report(RecordStore store, JObject model)
    {
        var report = new JArray();
        foreach (var id in (model?["Dokumenty"] as JArray ?? new JArray()).Select(d => (int?)(d as JObject)?["ID"]).OfType<int>())
        {
            var generated = store.Collection("DokumentyDokumenty.Powiazane")
                .Where(l => (int?)l["DokumentID"] == id && (string)l["Powiazanie"] == "Generowane" && RecordQuery.DataTypeNames("Dokument").Contains(l["DataType"]?.ToString()))
                .Select(l => (int?)l["ID"]).ToHashSet();
            var realizing = store.Collection(Positions).Where(p => generated.Contains((int?)p["DokumentID"])).ToList();
            foreach (var position in store.Collection(Positions).Where(p => (int?)p["DokumentID"] == id))
            {
                var article = (int?)position["Towar"]?["ID"] ?? (int?)position["TowarID"];
                var ordered = (decimal?)position["Ilosc"] ?? 0m;
                var realized = realizing.Where(p => ((int?)p["Towar"]?["ID"] ?? (int?)p["TowarID"]) == article).Sum(p => (decimal?)p["Ilosc"] ?? 0m);
                var cancelled = (decimal?)position["IloscAnulowana"] ?? 0m;
                report.Add(new JObject
                {
                    ["DokumentID"] = id, ["Towar"] = position["Towar"]?.DeepClone(), ["NazwaPozycji"] = position["Nazwa"]?.DeepClone(),
                    ["WartoscZamowienia"] = Math.Round(ordered * ((decimal?)position["CenaNettoWalutaPoz"] ?? (decimal?)position["CenaNetto"] ?? 0m), 2),
                    ["Waluta"] = position["WalutaPozycji"]?.DeepClone(), ["Jednostka"] = position["Jednostka"]?.DeepClone(),
                    ["IloscZamowiona"] = ordered, ["IloscZrealizowana"] = realized, ["IloscAnulowana"] = cancelled,
                    ["IloscPozostalaDoRealizacji"] = Math.Max(0m, ordered - realized - cancelled)
                });
            }
        }
        return report;
    }
}
