// Stands in for the remote API's cases run by a procedure (CRMZdarzenia/DodajWedlugProcedury, CRMSprawy/PrzekazDalej).
// A procedure ("CRMSprawy.ProcedurySpraw") names the case's kind (RodzajID) and its steps (Kroki: RodzajID, Temat and the
// employee who does it, PracownikID). Adding by a procedure makes the case (owned by the asked owner) and its first step's
// event; passing an event on closes it (Zrealizowane) and makes the next step's event, owned by that step's employee.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class CaseApi
{
    private const string Events = "CRMZdarzenia";
    private const string Procedures = "CRMSprawy.ProcedurySpraw";

    private readonly RecordStore _store;

    public CaseApi(RecordStore store)
    {
        _store = store;
    }

    /// <summary>The case of the procedure (model: ProceduraSprawyID, Wlasciciel, DataCzasRozpoczecia), with its first step.</summary>
    public JObject AddByProcedure(JObject model)
    {
        var procedure = _store.Find(Procedures, (int?)model["ProceduraSprawyID"] ?? 0) ?? throw new ApiError(404, "NotFound", $"Nie ma procedury sprawy {model["ProceduraSprawyID"]}");
        var start = model["DataCzasRozpoczecia"]?.Type == JTokenType.Date ? model["DataCzasRozpoczecia"] : new JValue(DateTime.Now);
        var caseId = _store.Add(Events, new JObject
        {
            ["RodzajID"] = procedure["RodzajID"]?.DeepClone(),
            ["Temat"] = procedure["Nazwa"]?.DeepClone(),
            ["ProceduraSprawyID"] = procedure["ID"]?.DeepClone(),
            ["SprawaID"] = null, // a case is in no case: the case's events are asked by SprawaID
            ["Wlasciciel"] = model["Wlasciciel"]?.DeepClone(),
            ["DataCzasRozpoczecia"] = start.DeepClone(),
            ["StanRealizacji"] = "WRealizacji",
        });
        Number(caseId);
        AddStep(_store.Find(Events, caseId), procedure, 0, (int?)model["Wlasciciel"]?["PracownikID"], start);
        return new JObject { ["ID"] = caseId };
    }

    /// <summary>Passes the event (model: ZdarzenieID) on to the next step of its case's procedure.</summary>
    public JObject PassOn(JObject model)
    {
        var passed = _store.Find(Events, (int?)model["ZdarzenieID"] ?? 0) ?? throw new ApiError(404, "NotFound", $"Nie ma zdarzenia {model["ZdarzenieID"]}");
        var caseRecord = _store.Find(Events, (int?)passed["SprawaID"] ?? 0) ?? throw new ApiError(400, "BadRequest", "Zdarzenie nie należy do sprawy");
        var procedure = _store.Find(Procedures, (int?)caseRecord["ProceduraSprawyID"] ?? 0) ?? throw new ApiError(400, "BadRequest", "Sprawa nie ma procedury");
        var step = ((int?)passed["KrokProcedury"] ?? 0) + 1;
        if (step >= ((procedure["Kroki"] as JArray)?.Count ?? 0))
            throw new ApiError(400, "BadRequest", "Procedura sprawy nie ma kolejnego kroku");
        passed["StanRealizacji"] = "Zrealizowane";
        return new JObject { ["ID"] = AddStep(caseRecord, procedure, step, null, new JValue(DateTime.Now)) };
    }

    private int AddStep(JObject caseRecord, JObject procedure, int index, int? ownerId, JToken start)
    {
        var step = (JObject)procedure["Kroki"][index];
        var id = _store.Add(Events, new JObject
        {
            ["RodzajID"] = step["RodzajID"]?.DeepClone(),
            ["Temat"] = step["Temat"]?.DeepClone(),
            ["SprawaID"] = caseRecord["ID"]?.DeepClone(),
            ["KrokProcedury"] = index,
            ["LP"] = index + 1,
            ["DataCzasUtworzenia"] = DateTime.Now,
            ["KlientID"] = caseRecord["KlientID"]?.DeepClone(),
            ["Wlasciciel"] = new JObject { ["PracownikID"] = (int?)step["PracownikID"] ?? ownerId },
            ["DataCzasRozpoczecia"] = start.DeepClone(),
            ["StanRealizacji"] = "WRealizacji",
        });
        Number(id);
        return id;
    }

    private void Number(int id)
    {
        var record = _store.Find(Events, id);
        record["Numer"] = $"ZD/{id}/{DateTime.Now.Year}";
        var owner = _store.Find("PracownicyPracownicy", (int?)record["Wlasciciel"]?["PracownikID"] ?? 0);
        record["WlascicielNazwa"] = owner?["ImieNazwisko"]?.DeepClone();
    }
}
