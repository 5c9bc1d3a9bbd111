/*
 * Loads product inspection cards from the offline profile database and turns them into list rows.
 * Get extends the base lookup by recording the card's order number in the order list lookup, so a
 * later display of that order id can show the number. List loads every card, then filters,
 * searches and sorts in memory. It maps each card to a ProductInspectionCardItemModel and builds
 * the whole list before returning.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ELMEVEX.Data.DB;
using Allaren.Data.Repositories;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Models;
using TalteZa.Data.Repositories;

namespace Allaren.Modules.Production.ProductInspectionCards.Data.Repositories
{
    /// <summary>
    /// The product inspection cards (KKW) in the profile database (tb_product_inspection_card).
    /// </summary>
    [RepositoryExport(false)]
    public class ProductInspectionCardOfflineRepository : OfflineRepository<ProductInspectionCard, ProductInspectionCardTable>, IProductInspectionCardRepository
    {
        /// <summary>
        /// The single key is passed to the overridden Get below as a one-element params array, so
        /// asynchronous callers also record the order lookup.
        /// </summary>
        Task<ProductInspectionCard> IProductInspectionCardRepository.Get(object key) => Task.FromResult(Get(key));

        public override ProductInspectionCard Get(params object[] key)
        {
            // A missing card gives null, which skips the lookup and is returned as is. A card
            // without an order is returned without touching the lookup.
            var entity = base.Get(key);
            // the card's order (a list lookup of the orders, TypDanychRekordu.Zlecenie) shows the number the card holds
            if (entity?.OrderID != null)
                Allaren.UI.ListLookupManager.Set(TypDanychRekordu.Zlecenie, entity.OrderID.Value, entity.OrderNumber);
            return entity;
        }

        public IList<ProductInspectionCardItemModel> List(ProductInspectionCardFilter filter, string searchFilter)
        {
            using (var link = CreateLink())
            {
                // ToList loads every card in the table before any filter, so the filters and the
                // search below run in memory on the loaded entities.
                var cards = link.EntityQuery<ProductInspectionCard>().ToList().AsEnumerable();
                if (filter != null)
                {
                    // A null or empty id list sets no restriction. A non-empty list keeps only
                    // cards whose id is set and in the list, so a card without an order or
                    // warehouse drops out. Closed null keeps both open and closed cards. Example:
                    // OrderIds {7}, empty WarehouseIds and Closed false keep the open cards of
                    // order 7 in any warehouse.
                    cards = cards.Where(x => (filter.OrderIds == null || filter.OrderIds.Count == 0 || x.OrderID != null && filter.OrderIds.Contains(x.OrderID.Value))
                        && (filter.WarehouseIds == null || filter.WarehouseIds.Count == 0 || x.WarehouseID != null && filter.WarehouseIds.Contains(x.WarehouseID.Value))
                        && (filter.Closed == null || x.IsClosed == filter.Closed));
                }
                // Blank or whitespace-only search text is ignored. Otherwise a card matches when
                // its number, code or name contains the text, ignoring case.
                if (!string.IsNullOrWhiteSpace(searchFilter))
                    cards = cards.Where(x => Contains(x.Number, searchFilter) || Contains(x.Code, searchFilter) || Contains(x.Name, searchFilter));

                // Rows are sorted by Number, and a card with no Id gets Id 0 in its row.
                return cards.OrderBy(x => x.Number).Select(x => new ProductInspectionCardItemModel
                {
                    Id = x.Id.GetValueOrDefault(),
                    Number = x.Number,
                    Code = x.Code,
                    Name = x.Name,
                    OrderId = x.OrderID,
                    OrderNumber = x.OrderNumber,
                    Quantity = x.Quantity,
                    QuantityReceived = x.QuantityReceived,
                    Start = x.Start,
                    End = x.End,
                    StandardMH = x.StandardMH,
                    StandardMHDone = x.StandardMHDone,
                    StandardWH = x.StandardWH,
                    StandardWHDone = x.StandardWHDone,
                }).ToList();
            }
        }

        /// <summary>
        /// A null text gives a null index, and null &gt;= 0 is false, so null fields never match.
        /// The ordinal ignore-case test means "KKW-12" contains "kw-1".
        /// </summary>
        private static bool Contains(string text, string searchFilter) => text?.IndexOf(searchFilter, System.StringComparison.OrdinalIgnoreCase) >= 0;
    }
}
