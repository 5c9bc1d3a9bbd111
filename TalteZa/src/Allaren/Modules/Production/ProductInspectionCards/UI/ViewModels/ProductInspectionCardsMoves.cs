/*
 * Lists material moves of one kind for a ProductInspectionCard. The loader handed to Items queries
 * the material-moves repository with the card's Id and the given MaterialowkaRodzaj each time it
 * runs. It maps each PICMaterialMove to a PICMaterialMoveItemVM.
 */
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Vendo.API.DTO.Produkcja;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [FenraNix.UI.Annotations.UIController(typeof(ProductInspectionCardsMovesController))]
    public class ProductInspectionCardsMoves : ListVM
    {
        private ProductInspectionCard _model;
        public override bool PersistSettings => true;

        public ProductInspectionCardsMoves(ProductInspectionCard model, MaterialowkaRodzaj type)
            : base(true)
        {
            _model = model;
            // model.Id.Value is read inside the loader, not in the constructor, so a card without
            // an Id fails only when the list is first loaded.
            Items = new ReportSource<PICMaterialMove, PICMaterialMoveItemVM>(s => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IPICMaterialMovesRepository>().GetList(model.Id.Value, type)), a => new PICMaterialMoveItemVM(a));
        }
    }

    public class ProductInspectionCardsMovesController : ListEntityController<PICMaterialMove>
    {
        public ProductInspectionCardsMovesController()
        {
        }
    }
}
