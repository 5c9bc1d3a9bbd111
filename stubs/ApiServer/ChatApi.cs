// Stands in for the remote API's employee chat (PracownicyChat): conversations (collection "PracownicyChat.Konwersacje":
// Tytul, Kanal, TypDanych/RekordID of a channel about a record, Uczestnicy - ID and Typ 0 person, 1 group, 2 all - and
// Odczytane, the last message each user read) and their messages ("PracownicyChat.Wiadomosci"). A message without a
// conversation goes to the direct conversation of its sender and receivers, made on the first message (a conversation
// keeps its last message's ID and date, DataOstatniejWiadomosci); a channel's
// title is one of a kind. The chat's users are the active employees; one holding a token is logged in. Employee
// groups are not in the store, so a group member reaches nobody.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class ChatApi
{
    private const string Conversations = "PracownicyChat.Konwersacje";
    private const string Messages = "PracownicyChat.Wiadomosci";
    private const int Person = 0, All = 2;

    private readonly RecordStore _store;
    private readonly Func<int, bool> _isLoggedIn;

    public ChatApi(RecordStore store, Func<int, bool> isLoggedIn)
    {
        _store = store;
        _isLoggedIn = isLoggedIn;
    }

    public JToken Dispatch(string method, JObject employee, JObject model)
    {
        model ??= new JObject();
        var userId = (int)employee["ID"];
        switch (method)
        {
            case "ListUzytkownikow": return List(RecordQuery.Page(Users((string)model["FiltrUniwersalny"]).ToList(), model));
            case "ListaKonwersacje": return ListConversations((int?)model["UzytkownikID"] ?? userId, model);
            case "ListaWiadomosci": return ListMessages(model);
            case "ListaWiadomosciNieodczytane": return Unread((int?)model["UzytkownikID"] ?? userId, (DateTime?)model["OstatniaSynchronizacjaDataCzas"]);
            case "UstawWiadomoscJakoOdczytana": MarkRead((int?)model["UzytkownikID"] ?? userId, (int)model["KonwersacjaID"], (int?)model["WiadomoscID"]); return null;
            case "WyslijWiadomosc": return new JObject { ["ID"] = Send(userId, model) };
            case "DodajKonwersacje": return new JObject { ["ID"] = AddConversation(model) };
            case "EdytujKonwersacje": return new JValue(EditConversation(model));
            default: throw new ApiError(404, "NotFound", "PracownicyChat/" + method);
        }
    }

    private IEnumerable<JObject> Users(string filter)
    {
        var users = _store.Collection("PracownicyPracownicy").Where(e => (bool?)e["Aktywny"] != false)
            .Select(e => new JObject
            {
                ["ID"] = e["ID"],
                ["NazwiskoImie"] = $"{e["Nazwisko"]} {e["Imie"]}".Trim(),
                ["AktualnieZalogowanyAllarenPhone"] = _isLoggedIn((int)e["ID"])
            })
            .Where(u => string.IsNullOrEmpty(filter) || ((string)u["NazwiskoImie"]).Contains(filter, StringComparison.OrdinalIgnoreCase));
        return users;
    }

    /// <summary>The user's conversations, the latest first, each with the last message the user read.</summary>
    private JObject ListConversations(int userId, JObject query)
    {
        var ids = (query["KonwersacjeID"] as JArray)?.Select(x => (int)x).ToList();
        var filter = (string)query["FiltrUniwersalny"];
        var conversations = _store.Collection(Conversations)
            .Where(c => IsMember(c, userId) && (ids == null || ids.Contains((int)c["ID"])))
            .Where(c => string.IsNullOrEmpty(filter) || Text(c).Contains(filter, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(c => (int?)c["OstatniaWiadomoscID"] ?? 0).ThenByDescending(c => (int)c["ID"])
            .Select(c => Output(c, userId));
        var limit = (int?)query["Limit"] ?? 0;
        return List(RecordQuery.Page((limit > 0 ? conversations.Take(limit) : conversations).ToList(), query));
    }

    /// <summary>The messages of the asked conversations, older first, between NowszeNizId and StarszeNizId; a page (Strona) gives the newest ones.</summary>
    private JObject ListMessages(JObject query)
    {
        var ids = (query["Konwersacje"] as JArray)?.Select(x => (int)x["ID"]).ToList() ?? new List<int>();
        var newer = (int?)query["NowszeNizId"];
        var older = (int?)query["StarszeNizId"];
        var messages = _store.Collection(Messages)
            .Where(m => ids.Contains((int)m["KonwersacjaID"]) && (newer == null || (int)m["ID"] > newer) && (older == null || (int)m["ID"] < older))
            .OrderBy(m => (int)m["ID"]).ToList();
        var count = (int?)query["Strona"]?["LiczbaRekordow"];
        return List(count > 0 ? messages.Skip(Math.Max(0, messages.Count - count.Value)) : messages);
    }

    /// <summary>The messages of the user's conversations that others sent after the last one the user read.</summary>
    private JObject Unread(int userId, DateTime? since)
    {
        var lastRead = _store.Collection(Conversations).Where(c => IsMember(c, userId)).ToDictionary(c => (int)c["ID"], c => LastRead(c, userId));
        return List(_store.Collection(Messages)
            .Where(m => lastRead.TryGetValue((int)m["KonwersacjaID"], out var read) && (int)m["ID"] > (read ?? 0) && (int)m["NadawcaID"] != userId)
            .Where(m => since == null || (DateTime)m["DataWyslania"] >= since)
            .OrderBy(m => (int)m["ID"]));
    }

    /// <summary>The user has read the conversation up to the message (none given: up to its last message).</summary>
    private void MarkRead(int userId, int conversationId, int? messageId)
    {
        var conversation = Conversation(conversationId);
        var upTo = messageId > 0 ? messageId : (int?)conversation["OstatniaWiadomoscID"];
        if (upTo != null && upTo > (LastRead(conversation, userId) ?? 0))
            Reads(conversation)[userId.ToString()] = upTo;
    }

    private int Send(int senderId, JObject model)
    {
        var text = (string)model["Tresc"];
        if (string.IsNullOrWhiteSpace(text))
            throw new ApiError(400, "BadRequest", "Pusta wiadomość");

        JObject conversation;
        if ((int?)model["KonwersacjaID"] is int conversationId)
        {
            conversation = Conversation(conversationId);
            if (!IsMember(conversation, senderId))
                throw new ApiError(403, "Forbidden", "Nadawca nie jest uczestnikiem konwersacji");
        }
        else
        {
            var members = Members(model["IdentyfikatoryOdbiorcow"] as JArray)
                .Concat((model["Odbiorcy"] as JArray ?? new JArray()).Select(x => ((int)x["PracownikID"], Person)))
                .Append((senderId, Person)).ToHashSet();
            if (members.Count == 1 && !(model["IdentyfikatoryOdbiorcow"] is JArray { Count: > 0 }) && !(model["Odbiorcy"] is JArray { Count: > 0 }))
                throw new ApiError(400, "BadRequest", "Brak odbiorców");
            conversation = _store.Collection(Conversations).FirstOrDefault(c => (bool?)c["Kanal"] != true && MemberSet(c).SetEquals(members))
                ?? Conversation(_store.Add(Conversations, new JObject { ["Kanal"] = false, ["Uczestnicy"] = MembersJson(members) }));
        }

        var sent = DateTime.Now;
        var id = _store.Add(Messages, new JObject
        {
            ["KonwersacjaID"] = conversation["ID"],
            ["NadawcaID"] = senderId,
            ["DataWyslania"] = sent,
            ["Tresc"] = text
        });
        conversation["OstatniaWiadomoscID"] = id;
        conversation["DataOstatniejWiadomosci"] = sent;
        conversation["PierwszaWiadomoscID"] ??= id;
        Reads(conversation)[senderId.ToString()] = id;
        return id;
    }

    private int AddConversation(JObject model)
    {
        var channel = (bool?)model["Kanal"] == true;
        var title = (string)model["Tytul"];
        if (channel && TitleTaken(title, null))
            throw new ApiError(400, "BadRequest", "Kanał o wskazanym tytule istnieje");
        var members = Members(model["Uczestnicy"] as JArray).ToHashSet();
        if (members.Count == 0)
            throw new ApiError(400, "BadRequest", "Brak uczestników");
        return _store.Add(Conversations, new JObject
        {
            ["Tytul"] = title,
            ["Kanal"] = channel,
            ["TypDanych"] = model["TypDanych"]?.DeepClone(),
            ["RekordID"] = model["RekordID"]?.DeepClone(),
            ["Uczestnicy"] = MembersJson(members)
        });
    }

    /// <summary>A new title (and, given, members); false when another channel has the title.</summary>
    private bool EditConversation(JObject model)
    {
        var conversation = Conversation((int)model["ID"]);
        var title = (string)model["Tytul"];
        if ((bool?)conversation["Kanal"] == true && TitleTaken(title, (int)conversation["ID"]))
            return false;
        conversation["Tytul"] = title;
        if (model["Uczestnicy"] is JArray { Count: > 0 } members)
            conversation["Uczestnicy"] = MembersJson(Members(members).ToHashSet());
        return true;
    }

    private bool TitleTaken(string title, int? exceptId) =>
        !string.IsNullOrEmpty(title) && _store.Collection(Conversations).Any(c => (bool?)c["Kanal"] == true && (int)c["ID"] != exceptId
            && string.Equals((string)c["Tytul"], title, StringComparison.CurrentCultureIgnoreCase));

    private JObject Conversation(int id) =>
        _store.Find(Conversations, id) ?? throw new ApiError(404, "NotFound", $"Nie ma konwersacji {id}");

    private static bool IsMember(JObject conversation, int userId) =>
        MemberSet(conversation).Any(m => m.Type == All || (m.Type == Person && m.Id == userId));

    private static HashSet<(int Id, int Type)> MemberSet(JObject conversation) =>
        Members(conversation["Uczestnicy"] as JArray).ToHashSet();

    /// <summary>Members as the DTOs give them ({ID, Typ}; the type by its number or its name).</summary>
    private static IEnumerable<(int Id, int Type)> Members(JArray members) =>
        (members ?? new JArray()).Select(m => ((int)m["ID"], m["Typ"]?.Type == JTokenType.String ? Array.IndexOf(new[] { "Person", "Group", "All" }, (string)m["Typ"]) : (int?)m["Typ"] ?? Person));

    private static JArray MembersJson(IEnumerable<(int Id, int Type)> members) =>
        new JArray(members.OrderBy(m => m.Type).ThenBy(m => m.Id).Select(m => new JObject { ["ID"] = m.Id, ["Typ"] = m.Type }));

    private static JObject Reads(JObject conversation) =>
        conversation["Odczytane"] as JObject ?? (JObject)(conversation["Odczytane"] = new JObject());

    private static int? LastRead(JObject conversation, int userId) => (int?)Reads(conversation)[userId.ToString()];

    /// <summary>A conversation as the list returns it: its members with their last read message, and the user's own.</summary>
    private static JObject Output(JObject conversation, int userId)
    {
        var copy = (JObject)conversation.DeepClone();
        copy.Remove("Odczytane");
        foreach (var m in copy["Uczestnicy"]?.OfType<JObject>() ?? Enumerable.Empty<JObject>())
        {
            m["KonwersacjaID"] = conversation["ID"];
            m["OstatniaOdczytanaWiadomoscID"] = (int?)m["Typ"] == Person ? LastRead(conversation, (int)m["ID"]) : null;
        }
        copy["OstatniaOdczytanaPrzezUzytkownika"] = LastRead(conversation, userId);
        return copy;
    }

    private string Text(JObject conversation) =>
        string.Join(" ", new[] { (string)conversation["Tytul"] }.Concat(Members(conversation["Uczestnicy"] as JArray)
            .Where(m => m.Type == Person).Select(m => (string)_store.Find("PracownicyPracownicy", m.Id)?["ImieNazwisko"])));

    private static JObject List(IEnumerable<JObject> records)
    {
        var page = records.Select(r => (JObject)r.DeepClone()).ToList();
        return new JObject { ["Rekordy"] = new JArray(page), ["Strona"] = new JObject { ["Indeks"] = 0, ["LiczbaRekordow"] = page.Count } };
    }
}
