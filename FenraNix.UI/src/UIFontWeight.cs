/*
 * Font weights for UI text; Normal is an alias of Regular.
 */
namespace FenraNix.UI;

public enum UIFontWeight
{
    Default,
    Light,
    Regular,
    Normal = Regular,
    Medium,
    DemiBold,
    Bold,
}
