/*
 * Internal list of view kinds; Grid is 0 and therefore the enum's default value.
 */
namespace FenraNix.UI.Controls.Lists
{
    internal enum GridViewType
    {
        Grid,
        Layout,
        Card,
        Tile
    }
}
