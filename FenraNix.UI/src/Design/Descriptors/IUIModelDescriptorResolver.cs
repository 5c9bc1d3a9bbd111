/*
 * Builds a UIContextDescriptor from a UIModelContext through Create.
 */
namespace FenraNix.UI.Design.Descriptors
{
    public interface IUIModelDescriptorResolver
    {
        UIContextDescriptor Create(UIModelContext context);
    }
}
