using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design;

/// <summary>
/// The designer of a column property's UIListColumn attribute; its order is set by arranging the column in the outline.
/// </summary>
class ViewModelDesignerListColumnAttribute : ViewModelDesignerAttribute
{
    [UILayout(10)]
    public int? Order
    {
        get => GetValue<int?>(nameof(Order));
        set => SetValue(nameof(Order), value);
    }

    protected override bool IncludeProperty(string propertyName) => propertyName != nameof(Order);
}
