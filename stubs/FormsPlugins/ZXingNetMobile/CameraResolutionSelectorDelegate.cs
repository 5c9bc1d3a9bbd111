// Stand-in for ZXing.Net.Mobile (not served by any package registry): picks the camera resolution to scan with.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);
}
