namespace FenraNix.UI.Design.Sources.Properties
{
    /// <summary>
    /// Names of the control settings (UIControlSettingAttribute) of a UIString editor.
    /// </summary>
    internal static class UIString
    {
        public const string ShowBorder = nameof(ShowBorder);
    }
}
