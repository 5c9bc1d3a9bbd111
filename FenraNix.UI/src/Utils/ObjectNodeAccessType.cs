namespace FenraNix.UI.Utils
{
    /// <summary>
    /// Accessibility of the member an object browser node shows.
    /// </summary>
    internal enum ObjectNodeAccessType
    {
        None,
        Public,
        Private,
        Family,
        Assembly,
        FamilyOrAssembly,
        FamilyAndAssembly
    }
}
