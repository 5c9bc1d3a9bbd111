/*
 * Builds a list view of a cash register's current state. The constructor sets a translated title
 * and a ReportSource whose loader ignores its argument and asks the repository for the current
 * state of registryId, which may be null. Each returned CashRegisterCurrentStateModel is wrapped
 * in a CashRegisterCurrentStateItemVM, with at most 100 records kept.
 */
using System;
using Zalledor.Resources;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Data.Repositories;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.Logic;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.Modules.Core;
using Allaren.UI;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(CashRegisterCurrentStateController))]
    public class CashRegisterCurrentStateVM : ListVM
    {
        #region Construction

        /// <inheritdoc />
        public CashRegisterCurrentStateVM(int? registryId) : base(false)
        {
            // The title text is passed through _TX for translation.
            Title = NetTranslationsHelper._TX("Aktualny stan kasy");

            // Model source
            Items = new ReportSource<CashRegisterCurrentStateModel, CashRegisterCurrentStateItemVM>(
                x => ((ICashRegisterSummaryRepository)VendoUnitOfWork.Instance.GetRepository<ICashRegisterRepository>()).GetCurrentState(registryId),
                x => new CashRegisterCurrentStateItemVM(x),
                maxDataLimit: 100);
        }

        #endregion
    }
}
