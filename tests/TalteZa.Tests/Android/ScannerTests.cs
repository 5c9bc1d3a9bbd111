using System.Threading;
using Android.Hosting;
using TalteZa.XamAndroid.Device.Scanner;
using Xunit;

namespace TalteZa.Tests.Android
{
    // A code the device's scanner reads (the host's scan) reaches the app's scan service, as MainActivity creates it
    // (Honeywell on the newer line): started, the service raises BarcodeScanned with the code; stopped, it stays silent.
    public class ScannerTests
    {
        [Fact]
        public void HostScan_ReachesTheStartedScanService_Only()
        {
            using var scanner = new HoneywellScannerManager();
            string scanned = null;
            scanner.BarcodeScanned += (s, code) => scanned = code;

            scanner.Start();
            Host.Scan("5901234123457");
            for (var i = 0; i < 100 && scanned == null; i++)
                Thread.Sleep(20);
            Assert.Equal("5901234123457", scanned);

            scanned = null;
            scanner.Stop();
            Host.Scan("5900000000001");
            Thread.Sleep(200);
            Assert.Null(scanned);
        }
    }
}
