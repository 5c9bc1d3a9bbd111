/*
 * Builds the request for listing production order positions from an optional order id, an optional
 * parent position id, a generic filter and a free-text search, and sets which result fields come
 * back. The arguments are applied first. Keys from the filter come next, then the fields specific
 * to ProductionOrderPositionsFilter. A caller-supplied field list replaces the default one last.
 */
using System.Linq;
using Allaren.API.DTO.Bazowe;
using Allaren.Data.Filters;
using Allaren.Modules.Production.OrderPositions.Data.Models;

namespace Allaren.Modules.Production.OrderPositions;

public class ProductionOrderPositionsQueryBuilder
{
    public static ZleceniePozycjeZapytanieDTO GetListQuery(int? orderId, int? parentOrderPositionId, IFilter filter, string searchFilter, string[] selectedDtoProperties = null)
    {
        var query = new ZleceniePozycjeZapytanieDTO
        {
            // Filters
            ZleceniaID = orderId.HasValue ? new int[] { orderId.Value } : null,
            PozycjePodrzedneDlaPozycjiID = parentOrderPositionId,
            FiltrUniwersalny = searchFilter,

            // Result
            ZwracanePola =
            [
                nameof(ZleceniePozycjeDTO.ID),
                nameof(ZleceniePozycjeDTO.Kod),
                nameof(ZleceniePozycjeDTO.Nazwa),
                nameof(ZleceniePozycjeDTO.ZlecenieID),
                nameof(ZleceniePozycjeDTO.Ilosc),
                nameof(ZleceniePozycjeDTO.LPStruktury),
                nameof(ZleceniePozycjeDTO.TowarKod),
                nameof(ZleceniePozycjeDTO.TowarJednostkaID),
                nameof(ZleceniePozycjeDTO.DataRealizacji),
            ]
        };
        // Filter keys narrow the result to those position ids, and keys not of type int are
        // dropped by OfType, so keys {5, "x", 7} give [5, 7]. A null filter or an empty key set
        // leaves the field unset.
        if (filter?.Keys?.Count > 0)
            query.ZleceniePozycjeID = filter.Keys.OfType<int>().ToArray();

        if (filter is ProductionOrderPositionsFilter modelFilter)
        {
            // A null DateRange gives null for both bounds; otherwise GetInterval is called once
            // for each bound.
            query.DataOd = modelFilter.DateRange?.GetInterval().Start;
            query.DataDo = modelFilter.DateRange?.GetInterval().End;
            query.Anulowane = modelFilter.Cancelled;
            query.Przedplanowane = modelFilter.Preplanned;
            query.Wykonane = modelFilter.Executed;
            query.Zawieszone = modelFilter.Suspended;
            // An empty series list is sent as null rather than as an empty array.
            query.Serie = modelFilter.Series?.Count > 0 ? modelFilter.Series.ToArray() : null;
            query.Realizowane = modelFilter.InRealization;
            // ??= keeps an explicit orderId: with orderId 3 the filter's OrdersIds are ignored.
            // Only when orderId was null are the filter's ids used, and an empty list still leaves
            // null.
            query.ZleceniaID ??= modelFilter.OrdersIds?.Count > 0 ? modelFilter.OrdersIds.ToArray() : null;
        }

        // Only a non-null list replaces the default fields, and an empty array is kept as given.
        if (selectedDtoProperties != null)
            query.ZwracanePola = selectedDtoProperties;

        return query;
    }
}
