using System.Threading.Tasks;
using Allaren.Data;
using Allaren.Modules.Production.Technologies.Data.Entities;

namespace Allaren.Modules.Production.Technologies.Data.Repositories
{
    /// <summary>
    /// An operation of a technology as the list of operations shows it (the lists of operations hand it on as the operation).
    /// </summary>
    public class TechnologyOperationListItem : TechnologyOperation
    {
        public decimal? QuantityCo { get; set; }

        public Task<TechnologyOperation> GetModel()
        {
            return VendoUnitOfWork.Instance.GetRepository<ITechnologyOperationRepository>().Get(Id.GetValueOrDefault());
        }
    }
}
