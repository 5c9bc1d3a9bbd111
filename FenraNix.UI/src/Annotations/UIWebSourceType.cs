/*
 * Five source kinds, 0 to 4; Undefined and Uri are aliases.
 */
namespace FenraNix.UI.Annotations;

public enum UIWebSourceType
{
    Auto,
    Undefined = Auto,
    Url,
    Uri = Url,
    UrlWithHead,
    Html,
    Content,
}
