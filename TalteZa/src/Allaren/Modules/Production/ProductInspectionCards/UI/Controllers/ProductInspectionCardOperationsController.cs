/*
 * Command handlers for the operations list of a product inspection card, bound to a list view
 * model that the UI framework injects. The attributes expose each handler as a green command
 * button with a keyboard shortcut, and both handlers end by showing an informational message.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Produkcja;
using Allaren.Services;
using Allaren.UI;
using Allaren.UI.Controllers;
using Allaren.Drivers;
using Allaren.Core;
using Allaren.Exceptions;
using Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;
using Allaren.UI.Commands;
using FenraNix.UI;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.Controllers;

public class ProductInspectionCardOperationsController : ListController
{
    [UIInject]
    public PICOperationsListVM VM { get; set; }


    #region Modification

    /// <summary>
    /// Attributes place Add in the commands section at position 19 with Insert as its shortcut.
    /// Copy sits at 26 on Ctrl+Insert, so these numbers decide the order of the buttons.
    /// </summary>
    [UILayout(19), UICommand(UICommandSection.Commands, default(UIKey), 19, Color = "Green", Shortcut = UIKey.Ins), DisplayName("Dodaj"), UIIcon(AwesomeIcons.Plus)]
    public async Task Add()
    {
        AllarenUIManager.ShowMessage(this, UIMessageType.Info, nameof(Add));
    }

    [UILayout(26), UICommand(UICommandSection.Commands, default(UIKey), 26, Color = "Green", Shortcut = UIKey.Control | UIKey.Ins), DisplayName("Kopiuj"), UIIcon(AwesomeIcons.Clone)]
    public async Task Copy()
    {
        var dto = new OperacjaKKWKopiaDTO()
        {
            KopiowanieWrazZMaterialowka = true
        };

        AllarenUIManager.ShowMessage(this, UIMessageType.Info, nameof(Add));
    }
    #endregion
}
