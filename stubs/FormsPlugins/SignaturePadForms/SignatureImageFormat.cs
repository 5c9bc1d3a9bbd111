// Stand-in for SignaturePad.Forms (not served by any package registry): the image format of an exported signature.
namespace SignaturePad.Forms
{
    public enum SignatureImageFormat
    {
        Png
    }
}
