namespace FenraNix.UI.Design
{
    /// <summary>
    /// Colours (UIColor names) that the designer's commands give their platform icons (UIIconAttribute's color).
    /// </summary>
    internal static class UIPlatformIconAccent
    {
        public const string Gray = "Gray";
        public const string Green = "Green";
        public const string Purple = "Purple";
        public const string Blue = "Blue";
        public const string Warning = "Orange";
        public const string Danger = "Red";
    }
}
