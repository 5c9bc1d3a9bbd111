/*
 * Answers each descriptor request by wrapping the member in a new UIMemberDescriptor, which works
 * out its display texts lazily.
 */
using FenraNix.UI.ComponentModel;

namespace ELMEVEX.UI.XamForms.Utils
{
    public class StandardUIMemberDisplayDescriptorProvider : IUIMemberDisplayDescriptorProvider
    {
        #region IUIMemberDisplayDescriptorProvider Members

        public IUIMemberDisplayDescriptor GetDescriptor(IMemberDescriptor member)
        {
            return UIMemberDescriptor.Create(member);
        }

        #endregion
    }
}
