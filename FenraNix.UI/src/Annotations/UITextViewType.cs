/*
 * Three text view kinds: Default zero, Html one, Badge two.
 */
namespace FenraNix.UI.Annotations;

public enum UITextViewType
{
    Default,
    Html,
    Badge,
}
