// Stand-in for ZXing.Net.Mobile (not served by any package registry): how the scanner decodes camera frames.
using System.Collections.Generic;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool TryHarder { get; set; }

        public bool TryInverted { get; set; }

        public bool AutoRotate { get; set; }

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }

        /// <summary>A reader of ZXing.Net (the served decoder) set up with these options.</summary>
        internal BarcodeReaderGeneric CreateReader()
        {
            var reader = new BarcodeReaderGeneric
            {
                AutoRotate = AutoRotate,
                Options = new DecodingOptions { TryHarder = TryHarder, TryInverted = TryInverted }
            };
            if (PossibleFormats != null && PossibleFormats.Count > 0)
                reader.Options.PossibleFormats = new List<BarcodeFormat>(PossibleFormats);
            return reader;
        }
    }
}
