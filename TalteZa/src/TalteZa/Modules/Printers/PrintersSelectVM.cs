/*
 * List of stored printers. The report source loads the repository's printer list and wraps each
 * row in a PrinterListItemVM. Pressing Enter opens a PrinterVM editor for the focused row. The
 * list is refreshed when that dialog's callback runs.
 */
using TalteZa.Models.Printers;
using Allaren.Collections.ObjectModel;
using TalteZa.Entities;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Logic;
using ELMEVEX.Data;
using TalteZa.Device;
using Allaren.Framework;
using Vendo.Core.Helpers;
using Allaren.Data;

namespace TalteZa.Modules.Printers
{
    [UIController(typeof(PrintersController))]
    public class PrintersSelectVM : ListVM
    {
        public PrintersSelectVM() : base(true)
        {
            // The filter argument is ignored, so every printer from GetPrintersList is listed
            // whatever the filter.
            this.Items = new ReportSource<PrinterListItemModel, PrinterListItemVM>((filter) => CentralUnitOfWork.PrinterRepository.GetPrintersList(), x => new PrinterListItemVM(x), 100);
            foreach (var item in CentralUnitOfWork.PrinterRepository.GetPrintersList()) { }   
            this.EnterAction = () =>
            {
                // The focused item must be a PrinterListItemVM. Otherwise `as` yields null and the
                // following Model access throws. The row model carries the Printer entity in its
                // own Model property.
                VendoUIManager.ShowDialog(new PrinterVM((this.FocusedItem as PrinterListItemVM).Model.Model), null, (x) => { this.Refresh(); });
            };
        }

        public override string ToString()
        {
            return "Drukarki";
        }
    }

    /// <summary>
    /// Read-only list row whose Id, DisplayName and single Name column all come from the wrapped
    /// PrinterListItemModel.
    /// </summary>
    public class PrinterListItemVM : ListItemVM
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public PrinterListItemModel Model { get; private set; }

        public override int Id => Model.Id;
        public override string DisplayName => Model.Name;

        [UILayout]
        [UIListColumn(0)]
        public string Name
        {
            get
            {
                return Model.Name;
            }
        }

        public PrinterListItemVM(PrinterListItemModel model)
        {
            Model = model;
        }
    }
}
