/*
 * Reads printers from the central database, building a SELECT of just the Id and Name columns and
 * mapping each row to a PrinterListItemModel.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.Printers;

namespace TalteZa.Data.Repositories.Printers {
  public class PrinterRepository : CentralDbRepository<Printer>,
    IPrinterRepository {

    public IList<PrinterListItemModel> GetPrintersList() {
      var query = new SqlQuerySelect();
      var prt = query.From.Add<PrinterTable>("prt");
      query.Select.Add(prt.Id, "Id");
      query.Select.Add(prt.Name, "Name");

      // The connection is disposed on leaving the using block. ToList runs the query first, so no
      // deferred reads reach a closed link.
      using (var db = CreateLink()) {
        return db.Execute<PrinterListItemModel>(query).ToList();
      }
    }
  }
}
