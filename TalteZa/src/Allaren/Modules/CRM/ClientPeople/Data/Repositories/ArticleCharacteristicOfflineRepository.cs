/*
 * Declares the offline repository for ArticleCharacteristic entities; all behaviour is inherited
 * from the generic OfflineRepository over ArticleCharacteristicTable.
 */
using Allaren.Data.Repositories;
using TalteZa.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Entities;

namespace Allaren.Modules.CRM.ClientPeople.Data.Repositories
{
    [RepositoryExport(false)]
    public class ArticleCharacteristicOfflineRepository : OfflineRepository<ArticleCharacteristic, ArticleCharacteristicTable>, IArticleCharacteristicRepository
    {

    }
}
