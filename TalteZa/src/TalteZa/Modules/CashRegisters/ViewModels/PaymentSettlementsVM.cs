/*
 * Declares a list screen with no members of its own. Its behaviour comes from
 * PaymentSettlementsController, linked by the UIController attribute, and it only passes true to
 * the ListVM base.
 */
using Allaren.API.DTO.Common;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Entities;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.UI.Enums;
using TalteZa.UI.ViewModels;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    [UIController(typeof(PaymentSettlementsController))]
    public class PaymentSettlementsVM : ListVM
    {
        public PaymentSettlementsVM() :
            base(true)
        {
        }
    }
}
