/*
 * Contract that sends raw bytes to the Printer set on it.
 */
using TalteZa.Entities;

namespace TalteZa.Device
{
    public interface IPrinterInterfaceAdapter
    {
        Printer Printer { get; set; }

        void SendData(byte[] data);
    }
}
