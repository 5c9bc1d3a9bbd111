using System;

namespace TalteZa.Device
{
    /// <summary>
    /// The device's hardware keys (a scanner's or a keyboard's): reports each key pressed as its name
    /// (a view procedure runs the shortcut bound to it).
    /// </summary>
    public interface IScanDeviceService
    {
        void StartKey(Action<string> onKey);
    }
}
