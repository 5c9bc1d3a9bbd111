using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design;

/// <summary>
/// The designer of a property's UILayout attribute; its order is set by arranging the property in the outline.
/// </summary>
class ViewModelDesignerPropertyLayoutAttribute : ViewModelDesignerAttribute
{
    [UILayout(10)]
    public int? Order
    {
        get => GetValue<int?>(nameof(Order));
        set => SetValue(nameof(Order), value);
    }

    protected override bool IncludeProperty(string propertyName) => propertyName != nameof(Order);
}
