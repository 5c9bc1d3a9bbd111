/*
 * Drives a Unitech scanner purely through broadcast intents. Start switches the scan service on
 * and registers a receiver for its data broadcasts; Stop switches it off and unregisters. Start
 * and Stop must be paired, because Android throws when unregistering a receiver that is not
 * registered. The receiver cleans up each scan's text and hands it to the manager's
 * InvokeScannerDataReceived.
 */
using System;
using Android.Content;
using ELMEVEX.Utils;

namespace TalteZa.XamAndroid.Device.Scanner
{
    public class UnitechScannerManager : ScannerManagerBase
    {
        #region Constructor
        public UnitechScannerManager (Context context) : base()
        {
            Guard.ArgumentNotNull (context, "context");

            m_context = context;
            m_collectorReceiver = new UnitechScannerManager.UnitechCollectorReceiver (this);
        }
        #endregion

        #region Public Methods

        public override void Start() 
        {
            SetScanPower(true);
            m_context.RegisterReceiver(this.m_collectorReceiver, new IntentFilter("unitech.scanservice.data"));
        }

        public override void Stop() 
        {
            SetScanPower(false);
            m_context.UnregisterReceiver(this.m_collectorReceiver);
        }
        #endregion

        #region Property Setters

        /// <summary>
        /// Sends the same three setting broadcasts on every start and stop; only the enable flag
        /// differs. Broadcasts are one-way, so nothing confirms the service applied them.
        /// </summary>
        private void SetScanPower(bool enabled)
        {
            Intent intent;
            
            intent = new Intent("unitech.scanservice.scan2key_setting");
            intent.PutExtra("scan2key", false);
            m_context.SendBroadcast(intent);
            
            intent = new Intent("unitech.scanservice.outputmethod");
            intent.PutExtra("outputmethod", 1);
            m_context.SendBroadcast(intent);
            
            intent = new Intent("unitech.scanservice.init");
            intent.PutExtra("enable",enabled);
            m_context.SendBroadcast(intent);
        }
        #endregion

        #region Fields

        private readonly Context m_context;
        private readonly UnitechCollectorReceiver m_collectorReceiver;

        #endregion
        public class UnitechCollectorReceiver : BroadcastReceiver
        {
            #region Constructor
            public UnitechCollectorReceiver (UnitechScannerManager manager)
            {
                Guard.ArgumentNotNull (manager, "manager");

                _manager = manager;
            }
            #endregion

            #region Event Handler

            public override void OnReceive (Context context, Intent intent)
            {            
                // Reads the scan from the "text" extra; a null or empty value is ignored.
                var data = intent.GetStringExtra("text");

                if (string.IsNullOrEmpty (data)) 
                    return;
                        
                char gs = (char) 0x1D;
                data = data.Replace (gs, '|').TrimEnd ();
                _manager.InvokeScannerDataReceived (data);                    
            }        
            #endregion

            #region Fields
            private readonly UnitechScannerManager _manager;
            #endregion
        }
    }
}
