// Stands in for the remote API server's accounts: what it counts from the stored records after every call (Refresh). A document's
// sums (WartoscNetto, WartoscVat, WartoscBrutto; its currency's code, WalutaKod, from its WalutaID) come from its positions ("DokumentyDokumenty.Pozycje": the quantity by the price
// in the document's currency, the VAT of each rate's net sum, or of its gross sum for a document issued from gross) and what is
// paid of it (Zaplacono) from the settlements naming it ("PlatnosciPlatnosci.Rozliczenia", of payments not in Storno). An invoice
// and a receipt (the kinds the app takes payments for) and a payment are open items ("PlatnosciRozrachunki": a document on the Wn
// side, an inflow on the Ma side, an outflow on the Wn side), each with what is left of it; a client owes (Zadluzenie) what is left
// of its documents. CRMKlienci/RaportZadluzenia lists a client's documents with something left to pay; PlatnosciPlatnosci/Przygotuj
// prepares an inflow of what is left of the asked documents, settled with each; a payment sent with settlements (Rozliczenia: a
// document and an amount) settles each document by the most the payment, the amount and the document leave.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public static class Accounts
{
    private const string Items = "PlatnosciRozrachunki", Settlements = "PlatnosciPlatnosci.Rozliczenia";
    private static readonly int[] Payable = { 1, 7 }; // an invoice, a receipt

    public static void Refresh(RecordStore store)
    {
        var settlements = store.Collection(Settlements).Where(s => !Storno(store, (int?)s["PlatnoscID"])).ToList();
        decimal Settled(string field, int id) => settlements.Where(s => (int?)s[field] == id).Sum(s => (decimal?)s["WartoscWal"] ?? 0);
        foreach (var document in store.Collection("DokumentyDokumenty"))
        {
            var id = (int)document["ID"];
            var fromGross = (bool?)document["WystawionyOdBrutto"] == true;
            decimal net = 0, gross = 0;
            foreach (var rate in store.Collection("DokumentyDokumenty.Pozycje").Where(p => (int?)p["DokumentID"] == id).GroupBy(p => (decimal?)p["StawkaVAT"]?["Procent"] ?? 0))
            {
                var sum = rate.Sum(p => Round(((decimal?)p["Ilosc"] ?? 0) * ((decimal?)p[fromGross ? "CenaBruttoWalutaDok" : "CenaNettoWalutaDok"] ?? 0)));
                var vat = Round(sum * rate.Key / (fromGross ? 100 + rate.Key : 100));
                net += fromGross ? sum - vat : sum;
                gross += fromGross ? sum : sum + vat;
            }
            foreach (var field in new[] { "WartoscNetto", "WartoscNettoWZlotych", "WartoscBrutto", "WartoscBruttoWZlotych", "WartoscVat" })
                document.Remove(field); // a stored sum equal to the counted one (60.0) would stay as it is stored, not as counted (60.00)
            document["WartoscNetto"] = document["WartoscNettoWZlotych"] = net;
            document["WartoscBrutto"] = document["WartoscBruttoWZlotych"] = gross;
            document["WartoscVat"] = gross - net;
            document["Zaplacono"] = Settled("DokumentID", id);
            document["WalutaKod"] ??= Currency(store, (int?)document["WalutaID"] ?? 0)["Kod"]?.DeepClone(); // as the lists read it
            if (!Payable.Contains((int?)document["RodzajID"] ?? 0))
                continue;
            var item = Item(store, id) ?? store.Find(Items, store.Add(Items, new JObject
            {
                ["KlientID"] = document["Klient1ID"]?.DeepClone(), ["Dokument"] = new JObject { ["ID"] = id }, ["DokumentNumer"] = document["NumerPelny"]?.DeepClone(),
                ["DataWystawienia"] = document["Data1"]?.DeepClone(), ["DataPlatnosci"] = (document["DataPlatnosci"] ?? document["Data1"])?.DeepClone(), ["CzyStronaWn"] = true,
                ["Ma"] = 0m, ["MaPozostalo"] = 0m, ["WalutaKod"] = document["WalutaKod"]?.DeepClone()
            }));
            item["Winien"] = item["Kwota"] = gross;
            item["WinienPozostalo"] = gross - (decimal)document["Zaplacono"];
        }
        foreach (var payment in store.Collection("PlatnosciPlatnosci"))
        {
            var side = (int?)payment["Typ"] == 1 ? "Ma" : "Winien";
            var item = (payment["RozrachunkiID"] as JArray)?.Select(i => store.Find(Items, (int)i)).FirstOrDefault(i => i != null);
            if (item == null)
            {
                item = store.Find(Items, store.Add(Items, new JObject
                {
                    ["KlientID"] = payment["KlientID"]?.DeepClone(), ["DokumentNumer"] = payment["Numer"]?.DeepClone(), ["DataWystawienia"] = payment["DataOperacji"]?.DeepClone(),
                    ["DataPlatnosci"] = payment["DataOperacji"]?.DeepClone(), ["CzyStronaWn"] = side == "Winien", ["Winien"] = 0m, ["WinienPozostalo"] = 0m, ["Ma"] = 0m,
                    ["MaPozostalo"] = 0m, ["WalutaKod"] = payment["WalutaKod"]?.DeepClone()
                }));
                payment["RozrachunkiID"] = new JArray(item["ID"]);
            }
            item[side] = item["Kwota"] = (decimal?)payment["Kwota"] ?? 0;
            item[side + "Pozostalo"] = payment["PozostaloDoRozliczenia"] = Storno(store, (int)payment["ID"]) ? 0 : (decimal)item[side] - Settled("PlatnoscID", (int)payment["ID"]);
        }
        foreach (var client in store.Collection("CRMKlienci"))
            client["Zadluzenie"] = store.Collection(Items).Where(i => i["Dokument"] is JObject && (int?)i["KlientID"] == (int?)client["ID"]).Sum(i => (decimal?)i["WinienPozostalo"] ?? 0);
    }

    /// <summary>CRMKlienci/RaportZadluzenia: the client's (Klient: {ID}) documents with something left to pay, what it owes and what of it is overdue.</summary>
    public static JObject Liabilities(RecordStore store, JObject query)
    {
        var open = Open(store, store.Collection(Items).Where(i => (int?)i["KlientID"] == (int?)query?["Klient"]?["ID"]).Select(i => (int?)i["Dokument"]?["ID"] ?? 0));
        return new JObject
        {
            ["Dokumenty"] = new JArray(open.Select(x => new JObject
            {
                ["ID"] = x.document["ID"]?.DeepClone(), ["NumerPelny"] = x.document["NumerPelny"]?.DeepClone(), ["Data1"] = x.document["Data1"]?.DeepClone(),
                ["DataPlatnosci"] = x.item["DataPlatnosci"]?.DeepClone(), ["WartoscNetto"] = x.document["WartoscNetto"]?.DeepClone(),
                ["WartoscBrutto"] = x.document["WartoscBrutto"]?.DeepClone(), ["Zaplacono"] = x.document["Zaplacono"]?.DeepClone(), ["Waluta"] = Currency(store, (string)x.item["WalutaKod"])
            })),
            ["Zadluzenie"] = open.Sum(x => (decimal)x.item["WinienPozostalo"]),
            ["Przeterminowane"] = open.Where(x => (DateTime?)x.item["DataPlatnosci"] < DateTime.Today).Sum(x => (decimal)x.item["WinienPozostalo"])
        };
    }

    /// <summary>PlatnosciPlatnosci/Przygotuj: an inflow of what is left to pay of the asked documents (DokumentyID), settled with each of them.</summary>
    public static JObject Prepare(RecordStore store, JObject query)
    {
        var open = Open(store, (query?["DokumentyID"] as JArray ?? new JArray()).Select(i => (int)i));
        var first = open.FirstOrDefault();
        return new JObject
        {
            ["Kwota"] = open.Sum(x => (decimal)x.item["WinienPozostalo"]), ["Strona"] = 1, ["DataOperacji"] = DateTime.Today,
            ["Klient"] = new JObject { ["ID"] = first.item?["KlientID"]?.DeepClone() }, ["FormaPlatnosci"] = new JObject { ["ID"] = first.document?["FormaPlatnosciID"]?.DeepClone() },
            ["Waluta"] = Currency(store, (string)first.item?["WalutaKod"]),
            ["Rozliczenia"] = new JArray(open.Select(x => new JObject
            {
                ["Dokument"] = new JObject { ["ID"] = x.document["ID"]?.DeepClone() }, ["DokumentNumer"] = x.item["DokumentNumer"]?.DeepClone(), ["Kwota"] = x.item["WinienPozostalo"]?.DeepClone()
            }))
        };
    }

    /// <summary>A new payment's settlements as it is sent (Rozliczenia: the document, the amount), each by the most the payment, the amount and the document leave.</summary>
    public static void SettleSent(RecordStore store, int paymentId)
    {
        var payment = store.Find("PlatnosciPlatnosci", paymentId);
        var left = (decimal?)payment["Kwota"] ?? 0;
        foreach (var sent in (payment["Rozliczenia"] as JArray)?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
        {
            var item = Item(store, (int?)sent["Dokument"]?["ID"] ?? 0);
            var amount = Math.Min(left, Math.Min((decimal?)sent["Kwota"] ?? 0, (decimal?)item?["WinienPozostalo"] ?? 0));
            if (amount <= 0)
                continue;
            left -= amount;
            Settle(store, paymentId, item, amount);
        }
    }

    /// <summary>The settlement of the payment with the open item by the amount; returns its ID.</summary>
    public static int Settle(RecordStore store, int? paymentId, JObject item, decimal amount) => store.Add(Settlements, new JObject
    {
        ["PlatnoscID"] = paymentId, ["DokumentID"] = item["Dokument"]?["ID"]?.DeepClone(), ["Numer"] = item["DokumentNumer"]?.DeepClone(),
        ["WartoscWal"] = amount, ["DataRozliczenia"] = DateTime.Today, ["WalutaKod"] = item["WalutaKod"]?.DeepClone()
    });

    /// <summary>The asked documents with something left to pay, each with its open item.</summary>
    private static List<(JObject document, JObject item)> Open(RecordStore store, IEnumerable<int> documents) => documents
        .Select(id => (document: store.Find("DokumentyDokumenty", id), item: Item(store, id)))
        .Where(x => x.document != null && (decimal?)x.item?["WinienPozostalo"] > 0).ToList();

    private static JObject Item(RecordStore store, int documentId) => store.Collection(Items).FirstOrDefault(i => (int?)i["Dokument"]?["ID"] == documentId);

    private static bool Storno(RecordStore store, int? paymentId) => (int?)store.Find("PlatnosciPlatnosci", paymentId ?? 0)?["Stan"] == 1;

    /// <summary>An amount to the grosz, with its two decimal places (1016.50, as the server's amounts read).</summary>
    private static decimal Round(decimal value) => Math.Round(value, 2, MidpointRounding.AwayFromZero) + 0.00m;

    /// <summary>The currency (ID, Kod) of that ID or code among the stored exchange rates' currencies.</summary>
    private static JObject Currency(RecordStore store, object key) => (JObject)store.Collection("MagazynWaluty.KursyWalut").Select(k => k["Waluta"])
        .FirstOrDefault(w => key is int id ? (int?)w?["ID"] == id : (string)w?["Kod"] == (string)key)?.DeepClone() ?? new JObject();
}
