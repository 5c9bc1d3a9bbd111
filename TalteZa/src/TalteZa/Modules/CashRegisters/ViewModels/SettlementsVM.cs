/*
 * Lists the settlements under a cash register. The ReportSource query calls
 * SettlementRepository.GetSettlementList and wraps each SettlementListItemModel in a
 * SettlementsItemVM.
 */
using System;
using Allaren.API.DTO.Common;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Data;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    [UIController(typeof(SettlementsController))]
    public class SettlementsVM : ListVM
    {
        public CashRegisterVM CashRegisterParent => GetParent<CashRegisterVM>();

        public SettlementsVM(Func<int?> cashRegisterID, Func<int?> documentId = null) :
            base(true)
        {
            // The id delegates are invoked on every query, so each refresh uses the current cash
            // register and document. A null delegate sends null instead.
            Items = new ReportSource<SettlementListItemModel, SettlementsItemVM>(filter => UnitOfWork.Instance.SettlementRepository.GetSettlementList(cashRegisterID?.Invoke(),   documentId?.Invoke(),filter),
                              x => new SettlementsItemVM(x));
        }
    }
}
