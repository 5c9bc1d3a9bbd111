namespace Allaren.UI
{
    /// <summary>
    /// A record's key with the text it is shown by (<see cref="ListLookupManager"/>).
    /// </summary>
    public class RecordWithDisplayName : IKeyWithDisplayName
    {
        public RecordWithDisplayName(object key, string displayName)
        {
            Key = key;
            DisplayName = displayName;
        }

        public object Key { get; }

        public string DisplayName { get; }

        public override string ToString() => DisplayName;
    }
}
