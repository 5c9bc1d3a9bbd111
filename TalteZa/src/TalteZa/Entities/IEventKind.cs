namespace TalteZa.Entities
{
    public interface IEventKind: IDictionaryItem
    {
        int Flag { get; }
        string Code { get; }
        bool CreateCaseWithCreatingEvent { get; }
        int? DefautCaseKind { get; }
        bool EditOnlyByOwnerAndCreator { get; }
        bool HasSeparateWindow { get; }
        string WindowName { get; }
        string IconName { get; }
        bool IsMail { get; }
        bool FlagIsImportantReadOnly { get; }
        bool FlagIsDynamicReadOnly { get; }
        bool FlagIsConfirmedReadOnly { get; }
        bool FlagIsInPersonReadOnly { get; }
        bool FlagIsAwayReadOnly { get; }
        /// <summary>Whether the kind is a kind of cases (as <see cref="Event.IsCase"/>: the kinds of cases are numbered from 10000).</summary>
        bool IsCase => Id >= 10000;
    }
}
