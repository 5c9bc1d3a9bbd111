using System;

namespace Vendo.Core.Helpers
{
    /// <summary>
    /// A barcode scanner of the device (ScannerHelper.GetScanner): reads codes and hands each to onResult until it returns true.
    /// </summary>
    public interface IScanner
    {
        bool IsScanning { get; }

        void Scan(Func<string, bool> onResult, Action<Exception> onError = null, bool skipCheckingPermissions = false, bool enableJoystick = true);

        void Stop();
    }
}
