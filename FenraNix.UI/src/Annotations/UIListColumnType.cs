/*
 * Nine list column kinds, valued 0 to 8, with Auto zero.
 */
namespace FenraNix.UI.Annotations;

public enum UIListColumnType
{
    Auto,
    Text,
    Image,
    ImageWithText,
    Icon,
    Button,
    Control,
    Key,
    Widget,
}
