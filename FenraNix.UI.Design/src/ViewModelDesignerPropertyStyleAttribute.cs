/*
 * Exposes the text and background colors of an obsolete designer attribute as UIColor values,
 * stored as strings under "Color" and "BackgroundColor" and edited with a color picker at fixed
 * layout slots. IncludeProperty keeps these two and the background image fields out of the generic
 * property list.
 */
using System;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design;

[Obsolete]
class ViewModelDesignerPropertyStyleAttribute : ViewModelDesignerAttribute
{
    // Style
    protected internal override string GroupName => "Style (obsolete)";

    [UILayout(10)]
    [UIColorPicker]
    public UIColor Color
    {
        get
        {
            string c = GetValue("Color") as string;
            return UIColor.FromString(c);
        }
        set
        {
            // A default color is stored as null, which clears the value.
            string c = !value.IsDefault ? value.ToString() : null;
            SetValue("Color", c);
        }
    }
    public UIColor ColorColor => GetPropertyColor(nameof(Color));

    [UILayout(27)]
    [UIColorPicker]
    public UIColor BackgroundColor
    {
        get
        {
            string c = GetValue("BackgroundColor") as string;
            return UIColor.FromString(c);
        }
        set
        {
            string c = !value.IsDefault ? value.ToString() : null;
            SetValue("BackgroundColor", c);
        }
    }
    public UIColor BackgroundColorColor => GetPropertyColor(nameof(BackgroundColor));

    // Create
    protected override bool IncludeProperty(string propertyName)
    {
        return propertyName != "Color"
               && propertyName != "BackgroundColor"
               && propertyName != "BackgroundImageResourceType"
               && propertyName != "BackgroundImageName";
    }
}
