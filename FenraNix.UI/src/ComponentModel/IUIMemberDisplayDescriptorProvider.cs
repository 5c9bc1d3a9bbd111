/*
 * Returns the display descriptor (texts and image) for a member descriptor.
 */
namespace FenraNix.UI.ComponentModel;

public interface IUIMemberDisplayDescriptorProvider
{
    IUIMemberDisplayDescriptor GetDescriptor(IMemberDescriptor member);
}
