// Stands in for the remote API's questionnaires (CRMAnkiety): templates ("CRMAnkiety.Szablony": Nazwa, the dates they
// are valid between, and their questions PytaniaDefinicje with their dictionaries PytaniaSlowniki) and the questionnaires
// filled on events ("CRMAnkiety": SzablonID, ZdarzenieID, PracownikID, the questions copied from the template and the
// answers PytaniaWartosci - one per question: ID of the question, Wartosc).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class QuestionnaireApi
{
    private const string Questionnaires = "CRMAnkiety";
    private const string Templates = "CRMAnkiety.Szablony";

    private readonly RecordStore _store;

    public QuestionnaireApi(RecordStore store)
    {
        _store = store;
    }

    public JToken Dispatch(string method, JObject model)
    {
        model ??= new JObject();
        switch (method)
        {
            case "SzablonyLista": return new JObject { ["Rekordy"] = new JArray(ValidTemplates(model).Select(t => t.DeepClone())) };
            case "AnkietyDanePodstawowe":
                return new JArray(_store.Collection(Questionnaires).Where(q => model["ZdarzenieID"] is not JValue id || id.Type == JTokenType.Null || (int?)q["ZdarzenieID"] == (int)id)
                    .Select(q => new JObject { ["ID"] = q["ID"], ["Nazwa"] = q["Nazwa"], ["SzablonID"] = q["SzablonID"] }));
            case "Ankieta": return _store.Find(Questionnaires, (int?)model["AnkietaID"] ?? 0)?.DeepClone();
            case "Dodaj": return Add(model);
            case "Aktualizuj": return Update(model);
            case "Usun":
                return _store.Delete(Questionnaires, q => (int?)q["ID"] == (int?)model["ID"]) > 0 ? null : throw new ApiError(404, "NotFound", $"Nie ma ankiety {model["ID"]}");
            default: throw new ApiError(404, "NotFound", $"Nie ma metody CRMAnkiety/{method}");
        }
    }

    // The templates valid on the asked date (Data), without the excluded ones (WykluczoneSzablonyID), or the asked one (ID).
    private System.Collections.Generic.IEnumerable<JObject> ValidTemplates(JObject model)
    {
        var excluded = (model["WykluczoneSzablonyID"] as JArray)?.Select(x => (int)x).ToList() ?? new System.Collections.Generic.List<int>();
        var date = model["Data"]?.Type == JTokenType.Date ? (DateTime?)model["Data"] : null;
        return _store.Collection(Templates).Where(t =>
            ((int?)model["ID"] is not int id || id == 0 || (int)t["ID"] == id)
            && !excluded.Contains((int)t["ID"])
            && (date == null || ((DateTime?)t["DataRozpoczecia"] ?? DateTime.MinValue) <= date && date <= ((DateTime?)t["DataZakonczecia"] ?? DateTime.MaxValue)));
    }

    // A questionnaire of the template for the event: the template's questions, the given answers.
    private JToken Add(JObject model)
    {
        var template = _store.Find(Templates, (int?)model["SzablonID"] ?? 0) ?? throw new ApiError(404, "NotFound", $"Nie ma szablonu ankiety {model["SzablonID"]}");
        var id = _store.Add(Questionnaires, new JObject
        {
            ["Nazwa"] = (string)model["Nazwa"] ?? (string)template["Nazwa"],
            ["SzablonID"] = template["ID"],
            ["SzablonNazwa"] = template["Nazwa"],
            ["ZdarzenieID"] = model["ZdarzenieID"],
            ["PracownikID"] = model["PracownikID"],
            ["DataUtworzenia"] = DateTime.Now,
            ["PytaniaDefinicje"] = template["PytaniaDefinicje"]?.DeepClone() ?? new JArray(),
            ["PytaniaSlowniki"] = template["PytaniaSlowniki"]?.DeepClone() ?? new JArray(),
            ["PytaniaWartosci"] = Answers(template, model["PytaniaWartosci"] as JArray),
        });
        return (bool?)model["ZwrocUtworzonyRekord"] == true ? _store.Find(Questionnaires, id).DeepClone() : new JObject { ["ID"] = id };
    }

    private JToken Update(JObject model)
    {
        var questionnaire = _store.Find(Questionnaires, (int?)model["ID"] ?? 0) ?? throw new ApiError(404, "NotFound", $"Nie ma ankiety {model["ID"]}");
        if (!string.IsNullOrEmpty((string)model["Nazwa"]))
            questionnaire["Nazwa"] = model["Nazwa"];
        if (model["PytaniaWartosci"] is JArray answers)
            questionnaire["PytaniaWartosci"] = Answers(_store.Find(Templates, (int)questionnaire["SzablonID"]), answers);
        return (bool?)model["ZwrocZaktualizowanyRekord"] == true ? questionnaire.DeepClone() : null;
    }

    // The answers to the template's questions only, each with the question's ID.
    private static JArray Answers(JObject template, JArray given)
    {
        var questions = (template?["PytaniaDefinicje"] as JArray)?.Select(q => (int?)q["ID"]).ToList() ?? new System.Collections.Generic.List<int?>();
        return new JArray((given ?? new JArray()).OfType<JObject>().Where(a => questions.Contains((int?)a["ID"])).Select(a => a.DeepClone()));
    }
}
