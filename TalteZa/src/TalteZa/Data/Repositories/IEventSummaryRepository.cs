/*
 * Summary source, not an IRepository, whose GetSummary takes the same user, client, order,
 * interval, search and filter parameters as the event list query and returns one
 * EventSummaryModel.
 */
using TalteZa.Models.CRM;
using TalteZa.Entities;
using TalteZa.Data;
using Allaren.Data.Repositories;

namespace TalteZa.Data.Repositories
{
    /// <summary>
    /// Repozytorium podsumowań aktywności.
    /// </summary>
    public interface IEventSummaryRepository
    {
        EventSummaryModel GetSummary(
            int? userId,
            int? clientId,
            int? orderId,
            ELMEVEX.DateTimeInterval? interval = null,
            string searchFilter = null,
            EventListFilter filter = null);
    }
}
