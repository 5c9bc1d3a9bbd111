namespace FenraNix.UI.Design
{
    /// <summary>
    /// A tree node that can be moved (arranged) before, after or into another node of the tree.
    /// </summary>
    public interface INodeArrangeSupport
    {
        bool CanArrange(ListArrangeOperation operation, object item);
        bool Arrange(ListArrangeOperation operation, object item);
    }
}
