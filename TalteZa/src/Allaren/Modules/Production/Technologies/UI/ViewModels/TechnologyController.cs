/*
 * Dialog controller for editing a technology. The injected view model holds the model, and Save
 * writes it through the technology repository and asks to close the dialog. CanSave enables the
 * command only when the view model allows writing.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Modules.Production.Technologies.Data.Repositories;
using Allaren.UI.Controllers;

namespace Allaren.Modules.Production.Technologies.UI.ViewModels
{
    public class TechnologyController : VendoBaseController
    {
        [UIInject]
        public TechnologyVM VM { get; set; }

        [UICommand(UICommandSection.Dialog, default(UIKey), 10, Color = "Green"), DisplayName("Zapisz"), UIIcon(typeof(AppIcons), nameof(AppIcons.Save))]
        public async Task<IUICommandResult> Save()
        {
            // The upsert is awaited first, so the close request comes only after the write
            // completes.
            await VendoUnitOfWork.Instance.GetRepository<ITechnologyRepository>().Upsert(VM.Model);
            return UICommand.RequestClose(true);
        }

        /// <summary>
        /// A null VM gives a disabled command rather than an exception.
        /// </summary>
        public IUICommandStatus CanSave() => CreateStatus(VM?.CanWrite == true);
    }
}
