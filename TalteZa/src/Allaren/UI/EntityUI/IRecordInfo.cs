namespace Allaren.UI.EntityUI
{
    /// <summary>
    /// A link to a record: its data type and identifier (a view shows it as a link that opens the record).
    /// </summary>
    public interface IRecordInfo
    {
        TypDanychRekordu DataType { get; }

        int Id { get; }
    }
}
