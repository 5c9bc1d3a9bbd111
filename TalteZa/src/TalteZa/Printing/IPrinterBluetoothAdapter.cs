using TalteZa.Device;

namespace TalteZa.Printing
{
    /// <summary>
    /// The printer adapter over Bluetooth (<see cref="Entities.PrinterInterface.Bluetooth"/>) that the platform exports through
    /// <see cref="Allaren.Framework.VendoDependencyManager"/>; <see cref="MobilePrintingManager"/> sends the print data to it.
    /// </summary>
    public interface IPrinterBluetoothAdapter : IPrinterInterfaceAdapter
    {
    }
}
