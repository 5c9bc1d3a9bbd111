using Allaren.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;

namespace Allaren.Modules.CRM.ClientPeople.Data.Repositories
{
    /// <summary>
    /// Repository of the characteristics of articles for a client.
    /// </summary>
    public interface IArticleCharacteristicRepository : IRepository<ArticleCharacteristic>
    {
    }
}
