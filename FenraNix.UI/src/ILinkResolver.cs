namespace FenraNix.UI
{
    /// <summary>
    /// Turns a link (an object or a string) into the action that opens it; null when it does not know the link.
    /// </summary>
    public interface ILinkResolver
    {
        UIAction Resolve(object link);
    }
}
