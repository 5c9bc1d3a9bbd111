/*
 * Declares the payment settlements list screen. All behaviour comes from
 * PaymentSettlementsController, bound through UIController, and true is passed to the ListVM base
 * constructor.
 */
using Allaren.API.DTO.Platnosci;
using Allaren.Data.Entities.Core;
using Allaren.Modules.CashRegisters.Data.Entities;
using Allaren.Modules.CashRegisters.Data.Models;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.UI.EntityUI;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(PaymentSettlementsController))]
    public class PaymentSettlementsVM : ListVM
    {
        public PaymentSettlementsVM() : base(true)
        {
        }
    }
}
