namespace FenraNix.UI.Annotations
{
    /// <summary>
    /// How a static (read-only) value is shown (UIStaticAttribute).
    /// </summary>
    public enum UIStaticType
    {
        Text,
        TextArea,
        Box,
        Info,
        LabelContent,
        Link,
        LinkCommand
    }
}
