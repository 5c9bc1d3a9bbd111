namespace FenraNix.UI.Utils
{
    /// <summary>
    /// Kind of a node of the object browser tree.
    /// </summary>
    internal enum ObjectNodeType
    {
        Root,
        Value,
        Property,
        Field,
        Element,
        ResultsViewRoot,
        StaticMembersViewRoot,
        TypesViewRoot
    }
}
