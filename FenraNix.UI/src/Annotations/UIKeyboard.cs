namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// The on-screen keyboard a text editor asks for.
    /// </summary>
    public enum UIKeyboard
    {
        Default,
        Plain,
        Text,
        Email,
        Url,
        Number,
        Numeric,
        Telephone,
        Chat
    }
}
