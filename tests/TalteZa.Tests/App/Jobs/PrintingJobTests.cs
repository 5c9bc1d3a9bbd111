using System;
using System.IO;
using System.Linq;
using Allaren.Framework;
using TalteZa.Device;
using TalteZa.Entities;
using TalteZa.Printing;
using TalteZa.Printing.EscPos;
using Xunit;

namespace TalteZa.Tests.App.Jobs
{
    // Printing to a Bluetooth receipt printer: the printers' rescan lists the paired devices (the printer stand-in), and
    // MobilePrintingManager's ESC/POS buffer goes to the platform's printer adapter, which writes it to the printer's socket
    // (the stand-in appends what it receives to $HOME/printers/<address>.bin).
    [Collection(nameof(TalteZa.Tests.XamForms.XamFormsTestHost))] // not beside an AppProcess test, which moves $HOME
    public class PrintingJobTests
    {
        [Fact]
        public void EscPosPrint_ToThePairedBluetoothPrinter_ReachesThePrinter()
        {
            System.Reflection.Assembly.Load("TalteZa.Android"); // the Android app is loaded, as on the device
            var search = VendoDependencyManager.Get<IBluetoothDeviceManagerProvider>().Create();
            search.StartSearching(true);
            var device = search.DiscoveredDevices.Single(x => x.IsBounded);
            search.StopSearching();

            var xml = XMLParser.LoadFromString("<document><text-line>Paragon {Number}</text-line><paper-cut/></document>");
            new TemplateParser(xml, new { Number = "KW/7" }, new MacroResolver()).ResolveMacros();
            var buffer = ((EscPosBufferBuilder)new XMLParser(new EscPosBufferBuilder(true, 32)).Parse(xml)).Build();

            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "printers", device.Address.Replace(':', '-') + ".bin");
            if (File.Exists(file))
                File.Delete(file);
            try
            {
                var adapter = VendoDependencyManager.Get<IPrinterBluetoothAdapter>();
                Assert.True(VendoDependencyManager.Get<IBluetoothManager>().IsEnabled);
                adapter.Printer = new Printer { Name = device.Name, Address = device.Address, EInterface = PrinterInterface.Bluetooth, EProtocol = PrinterCommunicationProtocol.EscPos };
                adapter.SendData(buffer);

                Assert.Equal(buffer, File.ReadAllBytes(file));
            }
            finally
            {
                File.Delete(file);
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(file)).Any())
                    Directory.Delete(Path.GetDirectoryName(file));
            }
        }
    }
}
