namespace FenraNix.UI.Design
{
    /// <summary>
    /// Where a node is moved relative to the target node (<see cref="INodeArrangeSupport"/>).
    /// </summary>
    public enum ListArrangeOperation
    {
        Before,
        After,
        Child
    }
}
