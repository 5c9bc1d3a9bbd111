using Allaren.Modules.CRM.Clients.Data.Repositories;
using Allaren.Modules.Warehouses.Data.Models;

namespace Allaren.Modules.Warehouses.Data.Repositories
{
    /// <summary>
    /// Arguments of a list of articles: the document (and its kind) or client the list is for, the warehouse and the destination
    /// warehouse whose stocks it shows, the search text, the filter and the properties to read.
    /// </summary>
    public class ArticlesListArgs : ListArgs
    {
        public (int documentType, EDocumentKind documentKind)? Document { get; }
        public int? ClientId { get; }
        public int? WarehouseId { get; }
        public int? DestinationWarehouseId { get; }

        public ArticlesListArgs((int documentType, EDocumentKind documentKind)? document, int? clientId, int? warehouseId, int? destinationWarehouseId,
            string search, ArticleListFilter filter, string[] selectedProperties)
            : base(search, filter, selectedProperties)
        {
            Document = document;
            ClientId = clientId;
            WarehouseId = warehouseId;
            DestinationWarehouseId = destinationWarehouseId;
        }
    }
}
