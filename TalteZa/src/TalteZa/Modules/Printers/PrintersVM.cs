/*
 * Lists printers from the central repository's GetPrintersList and wraps each row in a
 * PrinterListItemVM. Enter opens the focused printer's underlying entity (Model.Model) in a
 * PrinterVM dialog, and the dialog's callback refreshes the list whatever result it passes.
 */
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Models.Printers;
using TalteZa.Resources;
using TalteZa.UI.Controllers;
using Allaren.UI;
using Allaren.UI.ViewModels;
using Allaren.Collections.ObjectModel;
using TalteZa.UI;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using ELMEVEX.UI.ComponentModel;

namespace TalteZa.Modules.Printers
{
    [UIController(typeof(PrintersController))]
    public class PrintersVM : ListVM
    {
        public PrintersVM() : base(true)
        {
            Items = new ReportSource<PrinterListItemModel, PrinterListItemVM>(x => CentralUnitOfWork.PrinterRepository.GetPrintersList(),
                x => new PrinterListItemVM(x), 100);
            EnterAction = () =>
            {
                VendoUIManager.ShowDialog(new PrinterVM((FocusedItem as PrinterListItemVM).Model.Model), null, x => Refresh());
            };
        }

        public override string ToString()
        {
            return "Drukarki";
        }
    }
}
