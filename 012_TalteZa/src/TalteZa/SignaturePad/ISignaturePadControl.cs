using System.IO;
using System.Threading.Tasks;

namespace TalteZa.SignaturePad
{
    public interface ISignaturePadControl
    {
        bool IsBlank { get; }

        Task<Stream> GetImageStreamAsync(global::SignaturePad.Forms.SignatureImageFormat format);
    }
}
