/*
 * Shows window layout settings for a designer attribute. LayoutType lives in the attribute's own
 * values, while ViewLocked lives in a control setting on the Designer. The CanRead properties show
 * ViewLocked only for FlexForm, and labels-on-top only for the default, Form or Grid layouts.
 * IncludeProperty hides the center card, layout type and size properties from the generic list.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.Utils;

namespace FenraNix.UI.Design;

class ViewModelDesignerWindowLayoutAttribute : ViewModelDesignerAttribute
{
    //
    // Layout
    //

    [UILayout(8)]
    public UILayoutEngineType? LayoutType
    {
        get => GetValue<UILayoutEngineType?>(nameof(LayoutType));
        set
        {
            // Choosing any layout other than FlexForm clears ViewLocked first, because ViewLocked
            // is shown only for FlexForm.
            if (value != UILayoutEngineType.FlexForm)
                Designer.SetControlSettingAttribute("ViewLocked", null);
            SetValue(nameof(LayoutType), value);
        }
    }

    [UILayout(21, Order = 100)]
    public bool ViewLocked
    {
        // The setting is stored as true or removed, and reads compare it with DataHelper.True.
        get => Equals(Designer.GetControlSettingAttributeValue("ViewLocked"), DataHelper.True);
        set => Designer.SetControlSettingAttribute("ViewLocked", value ? (object)true : null);
    }
    public bool ViewLockedCanRead => LayoutType == UILayoutEngineType.FlexForm;


    public bool LabelsOnTopCanRead => LayoutType.In(default, UILayoutEngineType.Form, UILayoutEngineType.Grid);


    // Create
    protected override bool IncludeProperty(string propertyName)
    {
        return !string.Equals(propertyName, nameof(UIWindowLayoutAttribute.CenterCardView), StringComparison.Ordinal)
               && !string.Equals(propertyName, nameof(LayoutType), StringComparison.Ordinal)


               && !string.Equals(propertyName, nameof(UIWindowLayoutAttribute.Width), StringComparison.Ordinal)
               && !string.Equals(propertyName, nameof(UIWindowLayoutAttribute.Height), StringComparison.Ordinal)
               && !string.Equals(propertyName, nameof(UIWindowLayoutAttribute.MinWidth), StringComparison.Ordinal)
               && !string.Equals(propertyName, nameof(UIWindowLayoutAttribute.MinHeight), StringComparison.Ordinal)

            ;
    }
}
