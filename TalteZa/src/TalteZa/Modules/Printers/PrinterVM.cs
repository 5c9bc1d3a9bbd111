/*
 * Edit view model for a single Printer, exposing its fields as UI-bound properties that write
 * through SetValue into the model. Bluetooth is the only interface with behaviour: only then are
 * address, protocol and line length readable and the search command enabled. Search asks for
 * Bluetooth permission and offers to turn the adapter on if it is off. It then opens a device
 * picker whose selection fills Name and Address. Validate checks the required fields per
 * interface, Save and Ok upsert the model, and Delete removes it after confirmation.
 */
using System;
using ELMEVEX;
using ELMEVEX.UI.Attributes;
using Vendo.Entities;
using TalteZa.Entities;
using Allaren.Logic;
using Allaren.Data;
using ELMEVEX.UI;
using Allaren.UI;
using ELMEVEX.Data;
using System.Threading.Tasks;
using Allaren.UI.ViewModels;
using TalteZa.UI.Attributes;
using Allaren.Data.Repositories;
using System.ComponentModel.DataAnnotations;
using TalteZa.Device;
using Vendo.Core.Helpers;
using Allaren.Framework;
using Allaren.Collections.ObjectModel;
using TalteZa.Models.Printers;

namespace TalteZa.Modules.Printers
{
    [UIController, UIDisplay(typeof(Resources.Names)), UINavigationMenu("Save", "Ok")]
    public class PrinterVM : EntityVM<Printer>
    {
        [UILayout(0)]
        public string Name
        {
            get { return Model.Name; }
            // These properties hold no state of their own. Reads and writes go straight to Model
            // through the getter and setter lambdas given to SetValue.
            set { SetValue(nameof(Name), () => Model.Name, (v) => Model.Name = v, value); }
        }

        /// <summary>
        /// canClear lets the user set the interface back to null, which Validate reports as an
        /// error.
        /// </summary>
        [UILayout(1), UIRelatedCommands(nameof(FindAvailablePrinters))]
        [UIEnumLookup(typeof(PrinterInterface), canClear: true)]
        public PrinterInterface? Interface
        {
            get { return Model.EInterface; }
            set { SetValue(nameof(Interface), () => Model.EInterface, (v) => Model.EInterface = v, value); }
        }

        [UILayout(2)]
        public string Address
        {
            get { return Model.Address; }
            set { SetValue(nameof(Address), () => Model.Address, (v) => Model.Address = v, value); }
        }

        /// <summary>
        /// True only when the interface is Bluetooth. With null or any other interface, the
        /// address, protocol and line-length fields are all unreadable.
        /// </summary>
        public bool AddressCanRead => Interface.HasValue && Interface.Value == PrinterInterface.Bluetooth;


        [UILayout(3), UIEnumLookup(typeof(PrinterCommunicationProtocol), true)]
        public PrinterCommunicationProtocol? CommunicationProtocol
        {
            get { return Model.EProtocol; }
            set { SetValue(nameof(CommunicationProtocol), () => Model.EProtocol, (v) => Model.EProtocol = v, value); }
        }

        public bool CommunicationProtocolCanRead => Interface.HasValue && Interface.Value == PrinterInterface.Bluetooth;

        [UILayout(4)]
        public int? LineLengthInChars
        {
            get { return Model.LineLengthInChars; }
            set { SetValue(nameof(LineLengthInChars), () => Model.LineLengthInChars, (v) => Model.LineLengthInChars = v, value); }
        }

        public bool LineLengthInCharsCanRead => Interface.HasValue && Interface.Value == PrinterInterface.Bluetooth;

        public PrinterVM(Printer model): base(model)
        {

        }

        #region FindAvailablePrinters

        [UIBrowsable(false), UIIcon(typeof(AppIcons), nameof(AppIcons.Search))]
        public async void FindAvailablePrinters()
        {
            try
            {
                if (!Interface.HasValue)
                {
                    throw new InvalidOperationException();
                }

                switch(Interface.Value)
                {
                    case PrinterInterface.Bluetooth: await FindAvailablePrintersByBluetooth(); break;
                    default: throw new InvalidOperationException();
                }
            }
            catch(Exception x)
            {
                VendoUIManager.TryShowException(this, x);
            }
        }

        private async Task FindAvailablePrintersByBluetooth()
        {
            // Any result other than Granted aborts the search with an exception that
            // FindAvailablePrinters displays.
            var permissionStatusResult = await PermissionsHelper.Current.RequestPermissions(SystemPermissions.Bluetooth);
            if (permissionStatusResult.Status != PermissionsResultStatus.Granted)
            {
                throw new Exception("Aplikacja nie ma uprawnień do korzystania z interfejsu bluetooth");
            }

            var btManager = VendoDependencyManager.Get<IBluetoothManager>();

            // A null manager is reported as an error before any member of it is used.
            if (btManager == null)
            {
                throw new InvalidOperationException("Bluetooth manager not implemented");
            }

            // If the adapter is off, the user is asked to turn it on. Declining returns quietly
            // without opening the picker.
            if (!btManager.IsEnabled)
            {
                var vr = await VendoUIManager.ShowConfirmation("Czy włączyć bluetooth?", "");
                if(vr)
                {
                    btManager.Enable();
                } else
                {
                    return;
                }
            }

            // The callback receives the picker's view model. Only a focused
            // BluetoothDeviceLitItemVM copies its name and address, and it does so through this
            // view model's setters rather than writing Model directly.
            VendoUIManager.ShowDialog(new BluetoothDevicesVM(), null, (BluetoothDevicesVM x) =>
            {
                if(x?.FocusedItem != null && x.FocusedItem is BluetoothDeviceLitItemVM device)
                {
                    this.Name = device.Model.Name;
                    this.Address = device.Model.Address;
                }
            });

        }

        /// <summary>
        /// Uses the same Bluetooth-only condition as the CanRead flags.
        /// </summary>
        public IUICommandStatus CanFindAvailablePrinters()
        {
            return UICommandStatus.CreateStatus(this.Interface.HasValue && Interface.Value == PrinterInterface.Bluetooth);
        }

        #endregion

        /// <summary>
        /// Save and Ok persist identically through SaveCore. They differ only in UIAction
        /// behaviour: Save keeps the window open, Ok closes it.
        /// </summary>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Save)), UIAction(Behavior = UIActionBehavior.OkAndNotClose)]
        public void Save()
        {
            this.SaveCore();
        }

        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok)), UIAction(Behavior = UIActionBehavior.OkAndClose)]
        public void Ok()
        {
            this.SaveCore();
        }

        /// <summary>
        /// Deletes only after the user confirms, then closes this view with a true result. Errors
        /// are shown rather than rethrown, because the method is async void.
        /// </summary>
        public async void Delete()
        {
            try
            {
                if (await VendoUIManager.ShowConfirmation("Czy na pewno usunąć?", ""))
                {
                    CentralUnitOfWork.PrinterRepository.Delete(this.Model);
                    VendoUIManager.Close(this, true);
                }
            }
            catch(Exception ex)
            {
                VendoUIManager.TryShowException(this, ex);
            }
        }

        /// <summary>
        /// The status is computed from the vm argument, not from this instance. Deletion is offered
        /// only when its model reports IsCreated.
        /// </summary>
        public IUICommandStatus CanDelete(PrinterVM vm) => UICommandStatus.CreateStatus(vm.Model.IsCreated());

        public override string ToString()
        {
            // A null or empty name falls back to a default caption, as for a printer not yet
            // named.
            return DataHelper.FirstNotNullOrEmpty(this.Model.Name, "Nowa drukarka");
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            // Errors accumulate rather than stopping at the first. A Bluetooth printer with no
            // name, address or protocol gets three errors.
            if(string.IsNullOrEmpty(Name))
            {
                stateBuilder.AddError(nameof(Name), "Nazwa nie jest uzupełniona");
            }

            if(!Interface.HasValue)
            {
                stateBuilder.AddError(nameof(Interface), "Interfejs nie jest wybrany");
            } else
            {
                // Only Bluetooth has extra rules. Any other interface value needs just a name.
                switch (Interface)
                {
                    case PrinterInterface.Bluetooth:
                        {
                            if (string.IsNullOrEmpty(Address))
                            {
                                stateBuilder.AddError(nameof(Address), "Adres nie jest uzupełniony");
                            }

                            if (!CommunicationProtocol.HasValue)
                            {
                                stateBuilder.AddError(nameof(CommunicationProtocol), "Protokół komunikacji nie jest wybrany");
                            }
                            break;
                        }
                }
            }

            // Base validation runs after these checks and receives the same builder.
            base.Validate(stateBuilder);
        }

        /// <summary>
        /// Shared by Save and Ok, so both write the model through the same repository upsert.
        /// </summary>
        protected void SaveCore()
        {
            CentralUnitOfWork.PrinterRepository.Upsert(this.Model);
        }
    }
}
