namespace ELMEVEX.UI.ComponentModel
{
    /// <summary>
    /// A data source that describes its items for the UI.
    /// </summary>
    public interface IUICustomCollectionItemDescriptorProvider
    {
        IUIModelDescriptor CreateItemDescriptor();
    }
}
