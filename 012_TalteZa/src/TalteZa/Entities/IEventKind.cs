namespace TalteZa.Entities
{
    public interface IEventKind: IDictionaryItem
    {
        int Flag { get; }
        string Code { get; }
        bool CreateCaseWithCreatingEvent { get; }
        int? DefautCaseKind { get; }
        bool EditOnlyByOwnerAndCreator { get; }
    }
}
