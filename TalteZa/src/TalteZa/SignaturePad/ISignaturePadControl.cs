/*
 * Describes a signature pad control: whether it is blank, its caption and clear texts, its
 * Xamarin.Forms colors, and an asynchronous export of the drawing as an image stream in a
 * SignaturePad.Forms format. AccessObject links back to an ISignaturePadAccessObject.
 */
using System.IO;
using System.Threading.Tasks;

namespace TalteZa.SignaturePad
{
    public interface ISignaturePadControl
    {
        bool IsBlank { get; }

        ISignaturePadAccessObject AccessObject { get; set; }

        string CaptionText { get; set; }

        string ClearText { get; set; }

        Xamarin.Forms.Color BackgroundColor { get; set; }

        Xamarin.Forms.Color SignatureLineColor { get; set; }

        Xamarin.Forms.Color CaptionTextColor { get; set; }

        Xamarin.Forms.Color ClearTextColor { get; set; }

        Xamarin.Forms.Color PromptTextColor { get; set; }

        Xamarin.Forms.Color StrokeColor { get; set; }

        Task<Stream> GetImageStreamAsync(global::SignaturePad.Forms.SignatureImageFormat format);
    }
}
