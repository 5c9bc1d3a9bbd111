// Stands in for the remote API's setting of a record's status (StatusyStatusy/UstawStatus): the record's status history is
// "StatusyStatusy.StatusyObiektu" (TypDanych, ObiektID, StatusID and the Status as the history lists it: ID, Nazwa, Aktualny,
// DataStatusu, Opis, Pracownik); the new status is the current one, the record's earlier ones are not any more. A document
// (TypDanych "Dokument" or another name of its type) gets the status in its StatusID too.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class StatusApi
{
    private const string History = "StatusyStatusy.StatusyObiektu";
    private readonly RecordStore _store;

    public StatusApi(RecordStore store)
    {
        _store = store;
    }

    public bool Set(JObject employee, JObject model)
    {
        var type = (string)model?["TypDanych"] ?? throw new ApiError(400, "BadRequest", "Brak typu danych");
        var objectId = (int?)model["ObiektID"] ?? 0;
        var statusId = (int?)model["StatusID"] ?? 0;
        var status = _store.Collection("StatusyStatusy.StatusyDlaTypuDanych").FirstOrDefault(s => (int?)s["ID"] == statusId && RecordQuery.DataTypeNames(type).Contains((string)s["TypDanych"]))
            ?? throw new ApiError(404, "NotFound", $"Nie ma statusu {statusId} dla typu danych {type}");

        foreach (var earlier in _store.Collection(History).Where(r => RecordQuery.DataTypeNames(type).Contains((string)r["TypDanych"]) && (int?)r["ObiektID"] == objectId && r["Status"] is JObject))
            earlier["Status"]["Aktualny"] = false;
        _store.Add(History, new JObject
        {
            ["TypDanych"] = type, ["ObiektID"] = objectId, ["StatusID"] = statusId,
            ["Status"] = new JObject
            {
                ["ID"] = statusId, ["Nazwa"] = status["Nazwa"]?.DeepClone(), ["Aktualny"] = true, ["DataStatusu"] = DateTime.Now,
                ["Opis"] = model["Opis"]?.DeepClone(), ["Pracownik"] = new JObject { ["ID"] = employee["ID"]?.DeepClone() }
            }
        });
        if (RecordQuery.DataTypeNames(type).Contains("Dokument"))
            _store.Update("DokumentyDokumenty", new JObject { ["ID"] = objectId, ["StatusID"] = statusId });
        return true;
    }
}
