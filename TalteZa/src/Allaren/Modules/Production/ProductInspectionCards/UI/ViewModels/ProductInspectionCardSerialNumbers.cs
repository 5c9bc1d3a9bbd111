/*
 * Lists the serial numbers of one inspection card, whose id comes from the idProvider delegate.
 * The constructor and ReinitilizeItems both call ListSerialNumbers with the current id when they
 * run. Each then wraps the fetched result in a ReportSource whose loader returns that same
 * captured result instead of querying again. Initialize re-runs this step, so calling it picks up
 * a changed id or new rows. SetInitializationParameters only checks that the card is non-null and
 * sets ParametersInitializationDone.
 */
using System;
using System.Threading.Tasks;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.UI.Controllers;
using Allaren.UI.ViewModels;
using Allaren.Utils;
using TalteZa.UI.Controllers;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    [FenraNix.UI.Annotations.UIController(typeof(PICSerialNumbersController))]
    public class ProductInspectionCardSerialNumbers : ListVM
    {
        /// <summary>
        /// Invoked each time the items are built, starting in the constructor, so it must already
        /// return a valid id at that point.
        /// </summary>
        private Func<int> _idProvider;
        private bool _paramSet;
        public override bool PersistListSettings => true;

        public ProductInspectionCardSerialNumbers(Func<int> idProvider) : base(false)
        {
            _idProvider = idProvider;
            var repo = VendoUnitOfWork.Instance.GetRepository<IPICSerialNumberRepository>();
            var serialNumbers = repo.ListSerialNumbers(_idProvider.Invoke());
            Items = new ReportSource<PICSerialNumber, PICSerialNumberItemVM>(s => Task.FromResult(serialNumbers), x => new PICSerialNumberItemVM(x));
        }

        /// <summary>
        /// The card itself is not stored; only the null check and the _paramSet flag remain.
        /// </summary>
        public Task SetInitializationParameters(ProductInspectionCard model)
        {
            VendoGuard.ArgumentNotNull(model, "ProductInspectionCard is null");
            _paramSet = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Contains no await, so Initialize runs synchronously and the returned task is already
        /// complete.
        /// </summary>
        public async Task InitializeAsync()
        {
            Initialize();
        }

        public void Initialize()
        {
            // Search filtering is switched off before the items are rebuilt.
            CustomSupportSearchFilter = false;
            ReinitilizeItems();
        }

        private void ReinitilizeItems()
        {
            var repo = VendoUnitOfWork.Instance.GetRepository<IPICSerialNumberRepository>();
            var serialNumbers = repo.ListSerialNumbers(_idProvider.Invoke());
            Items = new ReportSource<PICSerialNumber, PICSerialNumberItemVM>(s => Task.FromResult(serialNumbers), x => new PICSerialNumberItemVM(x));
        }

        public bool ParametersInitializationDone => _paramSet;
    }

    /// <summary>
    /// The UIController attribute above names this controller; it adds nothing to
    /// ListEntityController&lt;PICSerialNumber&gt;.
    /// </summary>
    public class PICSerialNumbersController : ListEntityController<PICSerialNumber>
    {
        public PICSerialNumbersController()
        {
        }
    }
}
