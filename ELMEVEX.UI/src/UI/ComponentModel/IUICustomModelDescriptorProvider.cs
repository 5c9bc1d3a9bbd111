namespace ELMEVEX.UI.ComponentModel
{
    /// <summary>
    /// A model that describes its own members for the UI.
    /// </summary>
    public interface IUICustomModelDescriptorProvider
    {
        IUIModelDescriptor CreateModelDescriptor();
    }
}
