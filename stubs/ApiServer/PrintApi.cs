// Stands in for the remote API's prints (MediaWydruki/Eksport): the print of the object the query names (ObiektTID: its
// data type and ID) is a one-page PDF written here, its lines the object's type and ID and its record's number and name
// (the fields of those its record in the type's collection has). An object with no record is not found.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class PrintApi
{
    // the collection of each printable data type, by every name (and the number) the client's enum gives the type
    private static readonly Dictionary<string, string> s_collections = new[]
    {
        ("DokumentyDokumenty", "8"), ("BazoweZlecenia", "32"), ("PlatnosciPlatnosci", "1052"), ("CRMZdarzenia", "16"), ("MagazynTowary", "10"),
    }.SelectMany(x => RecordQuery.DataTypeNames(x.Item2).Select(name => (name, x.Item1))).ToDictionary(x => x.name, x => x.Item2);

    private static readonly string[] s_fields = { "NumerPelny", "Numer", "ZlecenieNumer", "Kod", "Nazwa", "Temat", "Opis" };

    private readonly RecordStore _store;

    public PrintApi(RecordStore store)
    {
        _store = store;
    }

    public JObject Export(JObject query)
    {
        var tid = query?["ObiektTID"] as JObject ?? throw new ApiError(400, "BadRequest", "Brak obiektu wydruku");
        var type = (string)tid["DataType"];
        var id = (int?)tid["ID"] ?? 0;
        var record = type != null && s_collections.TryGetValue(type, out var collection) ? _store.Find(collection, id) : null;
        if (record == null)
            throw new ApiError(404, "NotFound", $"Nie ma obiektu {type} {id}");
        var lines = new[] { $"{type} {id}" }.Concat(s_fields.Where(f => record[f] is JValue { Value: not null }).Select(f => $"{f}: {record[f]}"));
        return new JObject { ["Zawartosc"] = Convert.ToBase64String(Pdf(lines.ToList())) };
    }

    /// <summary>A one-page PDF (A4, Helvetica 12) with the lines of text from its top.</summary>
    private static byte[] Pdf(List<string> lines)
    {
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        var text = "BT /F1 12 Tf 50 800 Td 16 TL " + string.Join(" ", lines.Select(l => $"({Escape(l)}) '")) + " ET";
        var objects = new[]
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            $"<< /Length {Encoding.Latin1.GetByteCount(text)} >>\nstream\n{text}\nendstream",
        };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Length; i++)
        {
            offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets)
            pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
