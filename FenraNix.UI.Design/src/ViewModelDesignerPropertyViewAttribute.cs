/*
 * Designer attribute whose IncludeProperty rejects every property name.
 */
namespace FenraNix.UI.Design;

class ViewModelDesignerPropertyViewAttribute : ViewModelDesignerAttribute
{
    protected override bool IncludeProperty(string propertyName)
    {
        return false;
    }
}
