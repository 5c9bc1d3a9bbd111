/*
 * Wraps one PICSerialNumber entity as a list row. Read-only properties forward fields of the
 * wrapped model, and UIListColumn attributes place them in columns 0 to 3. The product code and
 * product name columns both point at the same Article link. GetModel re-reads the entity through
 * the serial-number repository by the wrapped Id instead of returning the held instance.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class PICSerialNumberItemVM : ListItemVM<PICSerialNumber>, IEntityContainer<PICSerialNumber>
    {
        public PICSerialNumberItemVM(PICSerialNumber model)
        {
            Model = model;
        }

        /// <summary>
        /// A null Model.Id yields 0 here through GetValueOrDefault rather than throwing; the ! only
        /// silences the nullable warning.
        /// </summary>
        public override int Id => Model.Id!.GetValueOrDefault();

        [DisplayName("Nazwa")]
        public override string DisplayName => Model.ProductName;

        [UIListColumn(0, Size = 80)]
        [DisplayName("Numer")]
        public string SerialNumber => Model.SerialNumber;

        [UIListColumn(1, Size = 40)]
        [DisplayName("Kod towaru")]
        [UILink(LinkProperty = nameof(ProductNameLink))]
        public string ProductCode => Model.ProductCode;

        [UIListColumn(2, Size = 80)]
        [DisplayName("Nazwa towaru")]
        [UILink(LinkProperty = nameof(ProductNameLink))]
        public string ProductName => Model.ProductName;
        /// <summary>
        /// ProductCode and ProductName both name this property as their UILink target, so both
        /// columns point at the Article built from Model.ArticleId.
        /// </summary>
        public object ProductNameLink => EntityTypeAndId.Create<Article>(Model.ArticleId);

        [UIListColumn(3, Size = 40)]
        [DisplayName("Ilość oczekiwana")]
        public decimal? ExpectedQty => Model.ExpectedQty;

        /// <summary>
        /// Callers get whatever the repository returns for Model.Id, not the instance held in
        /// Model.
        /// </summary>
        public async Task<PICSerialNumber> GetModel()
        {
            return await VendoUnitOfWork.Instance.GetRepository<IPICSerialNumberRepository>().Get(Model.Id);
        }
    }
}
