/*
 * Signature pad view that implements ISignaturePadControl: it keeps one access object attached at
 * a time and renders the signature image as black strokes on white.
 */
using System.Threading.Tasks;
using SignaturePad.Forms;
using Xamarin.Forms;

namespace Allaren.UI.Attributes
{
    public class SignaturePadControl : SignaturePadView, ISignaturePadControl
    {
        private ISignaturePadAccessObject _accessObject;

        public ISignaturePadAccessObject AccessObject
        {
            get => _accessObject;
            set
            {
                // Skips reassigning the same object, and detaches the old one before attaching the
                // new one.
                if (_accessObject != value)
                {
                    _accessObject?.DetachFromSignaturePad(this);
                    _accessObject = value;
                    _accessObject?.AttachToSignaturePad(this);
                }
            }
        }

        public new Task<System.IO.Stream> GetImageStreamAsync() => GetImageStreamAsync(null);

        /// <summary>
        /// A null format becomes the enum's default value; the colors and both flags are fixed,
        /// hiding the base overloads.
        /// </summary>
        public new Task<System.IO.Stream> GetImageStreamAsync(SignatureImageFormat? format)
            => GetImageStreamAsync(format.GetValueOrDefault(), Color.Black, Color.White, true, true);


        bool ISignaturePadControl.IsBlank => IsBlank;
    }
}
