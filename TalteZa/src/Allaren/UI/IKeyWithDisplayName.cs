namespace Allaren.UI
{
    /// <summary>
    /// A record's key with the text it is shown by.
    /// </summary>
    public interface IKeyWithDisplayName
    {
        object Key { get; }

        string DisplayName { get; }
    }
}
