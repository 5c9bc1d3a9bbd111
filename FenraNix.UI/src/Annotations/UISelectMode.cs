/*
 * Eight select modes, valued 0 to 7, with Default zero.
 */
namespace FenraNix.UI.Annotations;

public enum UISelectMode
{
    Default,
    Single,
    One,
    Multiple,
    Optional,
    Required,
    AllowNull,
    Disabled,
}
