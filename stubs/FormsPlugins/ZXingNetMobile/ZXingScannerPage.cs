// Stand-in for ZXing.Net.Mobile.Forms (not served by any package registry): the page that scans with the camera.
// Camera frames come in through ProcessFrame (grey-scale bytes, one a pixel, as the platform's camera preview
// would hand them on); each is decoded by ZXing.Net with the page's options, and a found code raises OnScanResult.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        private readonly BarcodeReaderGeneric _reader;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
            Options = options ?? new MobileBarcodeScanningOptions();
            _reader = Options.CreateReader();

            // The camera preview fills the page; callers lay their own views over it in this grid.
            Content = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { new BoxView { Color = Color.Black } }
            };
        }

        public MobileBarcodeScanningOptions Options { get; }

        /// <summary>Decodes one camera frame; returns the code found (and raises OnScanResult), or null.</summary>
        public Result ProcessFrame(byte[] luminance, int width, int height)
        {
            if (luminance == null)
                throw new ArgumentNullException(nameof(luminance));

            var source = new RGBLuminanceSource(luminance, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
            var result = _reader.Decode(source);
            if (result != null)
                OnScanResult?.Invoke(result);
            return result;
        }
    }
}
