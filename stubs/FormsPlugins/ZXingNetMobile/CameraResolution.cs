// Stand-in for ZXing.Net.Mobile (not served by any package registry): a camera preview resolution.
namespace ZXing.Mobile
{
    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
