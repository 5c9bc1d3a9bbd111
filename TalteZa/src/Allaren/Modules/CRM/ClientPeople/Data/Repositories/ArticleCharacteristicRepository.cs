using Allaren.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;

namespace Allaren.Modules.CRM.ClientPeople.Data.Repositories
{
    /// <summary>
    /// Repository used to handle ArticleCharacteristic.
    /// </summary>
    [RepositoryExport(true)]
    public class ArticleCharacteristicRepository : ArticleCharacteristicOfflineRepository
    {

    }
}
