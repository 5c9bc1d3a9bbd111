/*
 * Shows the Bluetooth devices found by a device manager as a list that refreshes itself, and lets
 * the user rescan or pick a device. The view model's constructor gets the manager from the
 * dependency manager's provider, subscribes to the discovery-changed event, and starts a search if
 * none is running. Each discovery change calls Refresh, which rebuilds the rows from the manager's
 * current DiscoveredDevices. The controller's ReScan command forwards to the view model. Enter
 * unsubscribes, stops searching and closes the view with a true result, and the finalizer repeats
 * the unsubscribe and stop.
 */
using System;
using System.Linq;
using ELMEVEX.ComponentModel;
using ELMEVEX.Data;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Device;
using TalteZa.Device;
using TalteZa.Models.Printers;
using Allaren.Resources;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Framework;
using TalteZa.Entities;
using TalteZa.Resources;
using TalteZa.UI.Controllers;

namespace TalteZa.Modules.Printers
{
    [UINavigationMenu("ReScan")]
    public class BluetoothDevicesController : ListController
    {
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Refresh))]
        public void ReScan(BluetoothDevicesVM vm)
        {
            vm.ReScan();
        }
    } 

    [UIController(typeof(BluetoothDevicesController))]
    public class BluetoothDevicesVM : ListVM
    {
        private IBluetoothDeviceManager m_bluetoothDevicesManager;

        public BluetoothDevicesVM() : base(true)
        {
            m_bluetoothDevicesManager = VendoDependencyManager.Get<IBluetoothDeviceManagerProvider>().Create();
            // Each load takes a ToList snapshot of DiscoveredDevices and wraps every device in a
            // BluetoothDeviceLitItemVM; 100 is passed as the source's third argument.
            Items = new ReportSource<BluetoothDeviceInfo,BluetoothDeviceLitItemVM>(x => m_bluetoothDevicesManager.DiscoveredDevices.ToList(),
                x => new BluetoothDeviceLitItemVM(x), 100);
            EnterAction = () =>
            {
                // Unsubscribing before the close keeps later discovery events from calling Refresh
                // on a view that has been closed.
                m_bluetoothDevicesManager.DiscoveredDevicesChanged -= BluetoothDevicesManager_DiscoveredDevicesChanged;
                m_bluetoothDevicesManager.StopSearching();
                VendoUIManager.Close(this, true);
            };
            m_bluetoothDevicesManager.DiscoveredDevicesChanged += BluetoothDevicesManager_DiscoveredDevicesChanged;

            if(m_bluetoothDevicesManager.Searching == false)
                m_bluetoothDevicesManager.StartSearching(true);
        }

        ~BluetoothDevicesVM()
        {
            m_bluetoothDevicesManager.DiscoveredDevicesChanged -= BluetoothDevicesManager_DiscoveredDevicesChanged;
            m_bluetoothDevicesManager.StopSearching();
        }

        public void ReScan()
        {
            // Stop comes before start so that a rescan restarts a search that may already be
            // running; the constructor, by contrast, starts only when Searching is false.
            m_bluetoothDevicesManager.StopSearching();
            m_bluetoothDevicesManager.StartSearching(true);
        }

        public override string ToString()
        {
            return Names.BluetoothDevices;
        }

        private void BluetoothDevicesManager_DiscoveredDevicesChanged(object sender, EventArgs e)
        {
            Refresh();
        }
    }

    public class BluetoothDeviceLitItemVM : ListItemVM
    {
        public BluetoothDeviceInfo Model { get; }

        public override int Id { get; }
        
        public override string DisplayName => Name;

        public FenraNix.UI.UIFont Font
        {
            // Devices with IsBounded set are drawn in bold, through the FontProperty link on Name.
            get { return this.Model.IsBounded ? FenraNix.UI.UIFont.Bold : FenraNix.UI.UIFont.Default; }
        }

        [UILayout(0)] [UIStyle(FontProperty = nameof(Font))]
        public string Name
        {
            get { return Model.Name; }
        }

        [UILayout(1)] public string Address
        {
            get { return Model.Address; }
        }

        public BluetoothDeviceLitItemVM(BluetoothDeviceInfo model)
        {
            Model = model;
        }
    }
}
