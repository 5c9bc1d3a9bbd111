/*
 * A static list of icon items that all come from one font. Every field pairs the single shared
 * IconSet with a lower snake_case name and one character of that font. The items are plain values,
 * so using an icon means referring to its field.
 */
using FenraNix.UI.Drawing;

namespace FenraNix.UI;

/// <summary>
/// The icons of the Material Icons font that the platform icons default to.
/// </summary>
public static class MaterialLightIcon
{
    /// <summary>
    /// The items below read this field while they are created. Static field initializers run in
    /// text order, so this line must stay above them or the items would get a null set.
    /// </summary>
    public static readonly FontIconSet IconSet = new("Material Icons", "MaterialIcons-Regular.ttf", "material_");

    /// <summary>
    /// To add an icon, add one line like this with the same IconSet. The name and the character are
    /// passed to FontIconItem unchanged.
    /// </summary>
    public static readonly FontIconItem Add = new(IconSet, "add", '\ue145');
    public static readonly FontIconItem AddCircle = new(IconSet, "add_circle", '\ue147');
    public static readonly FontIconItem AddCircleOutline = new(IconSet, "add_circle_outline", '\ue148');
    public static readonly FontIconItem ArrowBack = new(IconSet, "arrow_back", '\ue5c4');
    public static readonly FontIconItem ArrowDownward = new(IconSet, "arrow_downward", '\ue5db');
    public static readonly FontIconItem ArrowForward = new(IconSet, "arrow_forward", '\ue5c8');
    public static readonly FontIconItem ArrowUpward = new(IconSet, "arrow_upward", '\ue5d8');
    public static readonly FontIconItem Check = new(IconSet, "check", '\ue5ca');
    public static readonly FontIconItem Clear = new(IconSet, "clear", '\ue14c');
    public static readonly FontIconItem ContentCopy = new(IconSet, "content_copy", '\ue14d');
    public static readonly FontIconItem Edit = new(IconSet, "edit", '\ue3c9');
    public static readonly FontIconItem Error = new(IconSet, "error", '\ue000');
    public static readonly FontIconItem ExpandLess = new(IconSet, "expand_less", '\ue5ce');
    public static readonly FontIconItem ExpandMore = new(IconSet, "expand_more", '\ue5cf');
    public static readonly FontIconItem FileDownload = new(IconSet, "file_download", '\ue2c4');
    public static readonly FontIconItem InfoOutline = new(IconSet, "info_outline", '\ue88f');
    public static readonly FontIconItem MoreHoriz = new(IconSet, "more_horiz", '\ue5d3');
    public static readonly FontIconItem Remove = new(IconSet, "remove", '\ue15b');
    public static readonly FontIconItem Save = new(IconSet, "save", '\ue161');
    public static readonly FontIconItem Search = new(IconSet, "search", '\ue8b6');
    public static readonly FontIconItem Warning = new(IconSet, "warning", '\ue002');
}
