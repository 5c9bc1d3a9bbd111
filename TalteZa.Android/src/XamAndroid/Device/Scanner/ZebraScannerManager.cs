/*
 * Drives a Zebra scanner through EMDK. The barcode manager and the default scanner are fetched on
 * first use and cached, and the Data and Status handlers are attached when the scanner is
 * acquired. Start enables the scanner. Each Idle status then applies the one-time configuration if
 * needed and issues a new Read, so reading keeps going after every scan until Stop disables it.
 * The first successful scan of each batch is forwarded with GS separators replaced. Dispose
 * detaches the handlers and releases the device, so a later Scanner access acquires it again.
 */
using System;
using System.Linq;
using System.Threading;
using Symbol.XamarinEMDK.Barcode;
using Symbol.XamarinEMDK;
using ELMEVEX.Utils;
using ELMEVEX.UI;

namespace TalteZa.XamAndroid.Device.Scanner
{
    public class ZebraScannerManager : ScannerManagerBase
    {
        #region Fields
        private readonly EMDKManager m_EMDKManager;
        /// <summary>
        /// Set after the first successful Configure and never reset, so the decoder settings are
        /// applied once per manager.
        /// </summary>
        private bool _isConfigured = false;
        private Symbol.XamarinEMDK.Barcode.BarcodeManager _barcodeManager;
        private Symbol.XamarinEMDK.Barcode.Scanner _scanner;
        #endregion

        #region Constructors

        public ZebraScannerManager(EMDKManager eMDKManager) : base() 
        {
            Guard.ArgumentNotNull(eMDKManager, "eMDKManager");

            m_EMDKManager = eMDKManager;
        }
        #endregion

        #region Properties

        private BarcodeManager BarcodeManager
        {
            get
            {
                return _barcodeManager ?? (_barcodeManager = (BarcodeManager) m_EMDKManager.GetInstance(EMDKManager.FEATURE_TYPE.Barcode));
            }
        }

        /// <summary>
        /// On first access it picks the scanner marked as default and subscribes the handlers.
        /// Because the result is cached, the handlers are attached once per acquired device. A
        /// missing scanner raises a plain Exception instead of returning null.
        /// </summary>
        public Symbol.XamarinEMDK.Barcode.Scanner Scanner
        {
            get
            {
                if (_scanner == null)
                {
                    var scannerInfo = BarcodeManager.SupportedDevicesInfo.FirstOrDefault(x => x.IsDefaultScanner);

                    if (scannerInfo == null)
                        throw new Exception("Scanner info is not not found");

                    _scanner = BarcodeManager.GetDevice(scannerInfo);

                    if (_scanner == null)
                        throw new Exception("Scanner is not found");

                    _scanner.Data += Scanner_Data;
                    _scanner.Status += Scanner_Status;
                }

                return _scanner;
            }
        }
        #endregion

        #region Public Methods

        public override void Start()
        {   
            // Errors from acquiring the scanner happen outside the try, so they reach the caller;
            // only ScannerException from Enable is caught.
            var scanner = Scanner;

            if (scanner == null) 
                return;

            try
            {
                scanner.Enable();
            }
            catch (ScannerException e)
            {
                // Scanner errors are posted to the UI thread and shown to the user instead of
                // being thrown.
                UIManager.Post(null, () => UIManager.ShowException(null, e));
            }
        }

        public override void Stop()
        {      
            var scanner = Scanner;

            if (scanner == null) 
                return;

            try
            {                
                // Any pending read is cancelled before the scanner is disabled.
                scanner.CancelRead();
                scanner.Disable();
            }
            catch (ScannerException e)
            {
                UIManager.Post(null, () => UIManager.ShowException(null, e));
            }
        }

        private void Configure()
        {
            var scanner = Scanner;

            if (scanner == null) 
                return;

            // Read-modify-write of the live configuration: Interleaved 2 of 5 decoding is switched
            // on and all other settings are kept.
            var config = _scanner.GetConfig();
            config.DecoderParams.I2of5.Enabled = true;
            scanner.SetConfig(config);
        }
        #endregion

        #region Event Handlers
        void Scanner_Data(object sender, Symbol.XamarinEMDK.Barcode.Scanner.DataEventArgs e)
        {
            // Null results and non-Success results are ignored. Only the first item is used, even
            // when the collection holds several.
            var scanDataCollection = e.P0;

            if (scanDataCollection == null) 
                return;

            var hasSuccessfulScan = scanDataCollection != null && 
                    scanDataCollection.Result == ScannerResults.Success;

            if (!hasSuccessfulScan) 
                return;

            var scanData = scanDataCollection.GetScanData();
            var firstScanData = scanData.FirstOrDefault();

            if (firstScanData == null) 
                return;

            char gs = (char) 0x1D;  
            var result = firstScanData.Data.Replace (gs, '|');

            // Data arriving after the scanner was disabled, for example just after Stop, is
            // dropped.
            if (Scanner.IsEnabled)
                InvokeScannerDataReceived(result);
        }

        void Scanner_Status(object sender, Symbol.XamarinEMDK.Barcode.Scanner.StatusEventArgs e)
        {
            var statusData = e.P0;
            var state = statusData.State;
            var scanner = Scanner;
            
            if (scanner == null) 
                return;
            
            // Only the Idle state acts. Configuration needs the scanner enabled with no read
            // pending, which is the state it is in here before the next Read.
            if (state == StatusData.ScannerStates.Idle) 
            {
                try 
                {
                    if (scanner.IsEnabled && !scanner.IsReadPending && !_isConfigured) 
                    {
                        Configure();
                        _isConfigured = true;
                    }
    
                    // Waits 100 ms on the status thread before arming the next read. Any failure
                    // here is shown on the UI instead of thrown.
                    Thread.Sleep (100);
                    if (scanner != null && scanner.IsEnabled) 
                        scanner.Read ();
                } 
                catch (Exception ex) 
                {            
                    UIManager.Post (null, () => UIManager.ShowException (null, ex));                                        
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Works on the cached field directly, so Dispose never acquires a scanner. Handlers
            // are removed before Release, and _scanner is cleared in finally even when releasing
            // fails.
            var scanner = _scanner;

            if (scanner != null)
            {
                try
                {
                    scanner.Data -= Scanner_Data;
                    scanner.Status -= Scanner_Status;
                    scanner.Release();
                }
                catch (ScannerException e)
                {
                    UIManager.Post(null, () => UIManager.ShowException(null, e));                    
                }
                finally
                {
                    _scanner = null;
                }
            }
        }
        #endregion
    }
}
