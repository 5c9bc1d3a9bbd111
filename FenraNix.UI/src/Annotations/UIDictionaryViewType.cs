/*
 * Seven dictionary view kinds, valued 0 to 6, with Default zero.
 */
namespace FenraNix.UI.Annotations;

public enum UIDictionaryViewType
{
    Default,
    List,
    Strict,
    RadioList,
    CheckList,
    Tokens,
    TokenList,
}
