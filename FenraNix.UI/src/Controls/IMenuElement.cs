/*
 * Menu element contract: icon, caption and colour.
 */
namespace FenraNix.UI.Controls
{
    public interface IMenuElement
    {
        object Icon { get; set; }

        string Caption { get; set; }

        UIColor Color { get; set; }
    }
}
