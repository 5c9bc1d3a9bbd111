/*
 * Record kinds, each pinned to an explicit number rather than to its position, so members can be
 * reordered without changing values; no member is 0, so default(RecordType) names no kind.
 */
using JetBrains.Annotations;

namespace Allaren.Data
{
    [PublicAPI]
    public enum RecordType
    {
        Client = 1,
        ClientKind = 25,
        ClientPerson = 35,
        Article = 10,
        Warehouse = 9,
        Document = 8,
        DocumentItem = 17,
        DocumentItemDetails = 320,
        DocumentKind = 216,
        Order = 32,
        OrderItem = 56,
        OrderClient = 58,
        OrderUser = 271,
        Task = 206,
        TaskClient = 209,
        TaskUser = 210,
        TaskRelated = 207,
        TaskKind = 299,
        TaskType = 208,
        User = 11,
        Work = 218,
        Country = 24,
        Province = 14,
        Currency = 3,
        ChatHistory = 476,
        ChatConversation = 475,
        ReportPage = 488,
        Company = 66,
        Status = 159,
        MailAccount = 324,
        File = 485,
    }
}
