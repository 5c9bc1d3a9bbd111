/*
 * Builds the register picker. A ReportSource query reads the registers from
 * BankRegisterRepository, filters them by the current visibility setting, maps each to a
 * RegisterModel and wraps it in a RegisterModelVM row. Pressing Enter closes the view with a true
 * result.
 */
using System.Linq;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Modules.CashRegisters.Controllers;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Data.Settings;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    [UIController(typeof(RegistersController))]
    public class RegistersVM : ListVM
    {
        public RegistersVM() :
            base(false)
        {
            Items = new ReportSource<RegisterModel, RegisterModelVM>((f) =>
            {
                var registers = Enumerable.Empty<RegisterModel>();
                var visibility = SettingsManager.Current.CashRegisterVisibility;
                var cashRegisters = UnitOfWork.Instance.BankRegisterRepository.GetList();
                // A visibility of 0 keeps only the registers marked IsDefault, and any other value
                // keeps all of them. Both branches sort by Code.
                if (visibility == 0)
                {
                    // A register with no Id gets 0 through GetValueOrDefault.
                    registers = cashRegisters
                    .Where(x => x.IsDefault)
                    .Select(x => new RegisterModel() { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })
                    .OrderBy(x => x.DisplayName)
                    .ToList();
                }
                else
                {
                    registers = cashRegisters
                    .Select(x => new RegisterModel() { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code })
                    .OrderBy(x => x.DisplayName)
                    .ToList();
                }

                return registers.ToList();
            }, x =>
            new RegisterModelVM(x));

            Title = "Rejestry";
            EnterAction = () =>
            {
                AllarenUIManager.Close(this, true);
            };
        }
    }
}
