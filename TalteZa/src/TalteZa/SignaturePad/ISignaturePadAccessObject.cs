/*
 * Holds a signature pad control and attaches itself to, or detaches itself from, a control passed
 * in.
 */
namespace TalteZa.SignaturePad
{
    public interface ISignaturePadAccessObject
    {
        ISignaturePadControl Control { get; }

        void DetachFromSignaturePad(ISignaturePadControl control);

        void AttachToSignaturePad(ISignaturePadControl control);
    }
}
