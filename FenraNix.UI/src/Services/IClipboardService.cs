namespace FenraNix.UI.Services
{
    /// <summary>
    /// The platform's clipboard (UIPlatform.GetService).
    /// </summary>
    public interface IClipboardService
    {
        void SetText(string text);
    }
}
