/*
 * Settlement list for a cash register, optionally narrowed to one document. ReportSource gets a
 * query delegate that calls the repository and a factory that wraps each SettlementListItemModel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.Modules.Documents.UI.ViewModels;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(SettlementsController))]
    public class SettlementsVM : ListVM
    {
        /// <summary>
        /// Null whenever the context passed in is not a CashRegisterVM.
        /// </summary>
        public CashRegisterVM CashRegisterParent => Context as CashRegisterVM;
        public object Context { get; private set; }

        public SettlementsVM(object context, int? cashRegisterID, Func<int?> documentId = null) : base(true)
        {
            Context = context;

            Items = new ReportSource<SettlementListItemModel, SettlementsItemVM>(
                       query => Task.FromResult<IList<SettlementListItemModel>>(AllarenUnitOfWork.Instance.GetRepository<ISettlementRepository>().GetSettlementList(cashRegisterID, documentId?.Invoke(), query))
                    , i => new SettlementsItemVM(i));
        }
    }
}
