/*
 * Data access contract for Printer records, adding an unfiltered list of printer list models.
 */
using System.Collections.Generic;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Printers;

namespace TalteZa.Data.Repositories.Printers
{
    public interface IPrinterRepository : IRepository<Printer>
    {
        IList<PrinterListItemModel> GetPrintersList();
    }
}
