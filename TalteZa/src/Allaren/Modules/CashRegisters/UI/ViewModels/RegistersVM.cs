/*
 * Builds the register picker list. The constructor first reads the cash register visibility
 * setting. It then sets up a report source that loads bank registers from the unit of work,
 * filters them by that setting, sorts them by code and wraps each one as a RegisterModelVM.
 * Pressing Enter on an item closes the screen with a true result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.CashRegisters.Data.Repositories;
using Allaren.Modules.CashRegisters.UI.Controllers;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    [UIController(typeof(RegistersController))]
    public class RegistersVM : ListVM
    {
        private int CashRegisterVisibility { get; set; }

        public RegistersVM() : base(false)
        {
            // Must run before Items is loaded, because the loader reads CashRegisterVisibility.
            // The setting is read only once per instance, so a later change does not affect a list
            // that is already open.
            Initialize();
            Items = new Allaren.Collections.ObjectModel.ReportSource<RegisterModel, RegisterModelVM>(async f =>
            {
                IList<RegisterModel> result = null;

                var registers = AllarenUnitOfWork.Instance.GetRepository<IBankRegisterRepository>().GetList();

                // 0 keeps only registers marked IsDefault; any other value keeps every register.
                if (CashRegisterVisibility == 0)
                {
                    // A register with a null Id gets Id 0. Sorting is by Code, which also becomes
                    // the shown name.
                    result = registers.Where(y => y.IsDefault)
                        .Select(x => new RegisterModel
                        {
                            Id = x.Id.GetValueOrDefault(),
                            DisplayName = x.Code
                        })
                        .OrderBy(x => x.DisplayName)
                        .ToList();
                }
                else
                {
                    result = registers.Select(x => new RegisterModel { Id = x.Id.GetValueOrDefault(), DisplayName = x.Code})
                        .OrderBy(x => x.DisplayName)
                        .ToList();
                }

                return result;
            }, x => new RegisterModelVM(x));

            Title = _TX("Rejestry");

            // Enter returns a close request carrying true, which ends the picker with the current
            // selection.
            EnterActionWithUIResult = () => Task.FromResult((IUICommandResult)UICommand.RequestClose(true));
        }

        private void Initialize()
        {
            CashRegisterVisibility = (int)AllarenSettingsManager.Current.CashRegisterVisibility;
        }
    }
}
