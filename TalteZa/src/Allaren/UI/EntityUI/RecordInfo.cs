namespace Allaren.UI.EntityUI
{
    /// <summary>
    /// A link to a record (<see cref="IRecordInfo"/>).
    /// </summary>
    public class RecordInfo : IRecordInfo
    {
        public RecordInfo(TypDanychRekordu dataType, int id)
        {
            DataType = dataType;
            Id = id;
        }

        public TypDanychRekordu DataType { get; }

        public int Id { get; }

        /// <summary>The link to the record, or null when there is no record (<paramref name="id"/> null).</summary>
        public static RecordInfo Create(TypDanychRekordu dataType, int? id) => id == null ? null : new RecordInfo(dataType, id.Value);

        public override string ToString() => $"{DataType} {Id}";
    }
}
