/*
 * Lists the dispositions recorded for one saved ProductInspectionCard. The constructor rejects a
 * null card or a card with no Id. It then builds a PICDispositionFilter holding that Id and gives
 * Items a loader that asks the dispositions repository for the filtered list each time the loader
 * runs.
 */
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.UI.Controllers;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [UIController(typeof(PICDispositionsController))]
    public class ProductInspectionCardsDispositions : ListVM
    {
        private readonly ProductInspectionCard _model;

        public override bool PersistSettings => true;

        public ProductInspectionCardsDispositions(ProductInspectionCard model) : base(true)
        {
            VendoGuard.ArgumentNotNull(model, "ProductInspectionCard == null");
            // The Id is required because the filter reads _model.Id.Value, which throws on a null
            // Nullable.
            VendoGuard.ArgumentNotNull(model.Id, "ProductInspectionCard.Id == null");
            _model = model;
            CustomSupportSearchFilter = false;
            var filter = new PICDispositionFilter
            {
                ProductInspectionCard = _model.Id.Value
            };

            // The filter is captured once, so every reload queries the same card id.
            Items = new ReportSource<PICDisposition, PICDispositionItemVM>(s => Task.FromResult(VendoUnitOfWork.Instance.GetRepository<IPICDispositionsRepository>().GetList(filter)), b => new PICDispositionItemVM(b));
        }
    }

    public class PICDispositionsController : ListEntityController<PICDisposition>
    {
        public PICDispositionsController()
        {
        }
    }
}
