using System;
using System.Collections.Generic;

namespace Vendo.Services
{
    /// <summary>
    /// The device's barcode scanners: starts and stops scanning and reports each code read.
    /// </summary>
    public interface IBarcodeScanService
    {
        event EventHandler AvailableScannersChanged;

        event EventHandler<string> BarcodeScanned;

        IList<(object Scanner, string Name, bool IsAvailable, string Desc)> AvailableScanners { get; }

        void Start();

        void Start(object scanner);

        void Stop();
    }
}
