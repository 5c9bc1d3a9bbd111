namespace FenraNix.UI.Design;

/// <summary>
/// The designer of a string property's UIString attribute (the "String" prototype).
/// </summary>
class ViewModelDesignerPropertyStringAttribute : ViewModelDesignerAttribute
{
}
