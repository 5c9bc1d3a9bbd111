namespace FenraNix.UI.Design.Views
{
    /// <summary>
    /// What an access variant changes on a control: its visibility (read) or its editability (write).
    /// </summary>
    public enum UIViewDataAccessItemType
    {
        CanRead,
        CanWrite
    }
}
