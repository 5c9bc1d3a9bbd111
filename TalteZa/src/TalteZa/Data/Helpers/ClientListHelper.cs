/*
 * Builds a lazily loaded list of a client's documents from the CRM debt report. GetLiabilitiesList
 * wraps a report query for the client id in LiabilitiesList. Its LoadCore fetches the whole report
 * in one call while its array is still empty, fills the slots from the report's documents, and
 * stores the report totals as Overdue and Liabilities.
 */
using System.Collections.Generic;
using ELMEVEX.Collections.ObjectModel;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using TalteZa.Models.CRM;
using Allaren.Logic;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    /// <summary>
    /// Klasa w celu rozszerzenia funkcjonalności 
    /// </summary>
    public static class ClientListHelper
    {
        public static IList<ClientLiabialitiesItemModel> GetLiabilitiesList(int clientId)
            => new LiabilitiesList(new RaportZadluzeniaZapytanieDTO
            {
                Klient = new SzukanyRekordDTO
                {
                    ID = clientId
                },
            });

        private class LiabilitiesList : LazyList<ClientLiabialitiesItemModel>
        {
            private RaportZadluzeniaZapytanieDTO m_query { get; }

            public decimal Overdue { get; private set; }

            public decimal Liabilities { get; private set; }

            public LiabilitiesList(RaportZadluzeniaZapytanieDTO query)
            {
                m_query = query;
            }

            protected override int LoadCore(ref ClientLiabialitiesItemModel[] collection, int index, int count)
            {
                // Once the array holds items, later loads add nothing and the report is not
                // fetched again.
                if (collection?.Length > 0)
                    return 0;

                var response = ProfileManager.Instance.Api.AllarenUserContext.CRMKlienci.RaportZadluzenia(m_query);
                Overdue = response.Przeterminowane;
                Liabilities = response.Zadluzenie;

                // The caller's count is replaced by the number of report documents, so the whole
                // report is written starting at index.
                count = response.Dokumenty.Length;
                if (collection == null)
                    collection = new ClientLiabialitiesItemModel[count];
                int newItemsCount = 0;
                for (int i = 0; i < count; i++)
                {
                    // Only slots that were empty before count toward the returned number of new
                    // items.
                    if (collection[index + i] == null)
                        newItemsCount++;
                    var datasourceItem = response.Dokumenty[i];

                    // ToPaid is the gross value minus the amount paid, followed by the currency
                    // code: gross 150 and paid 50 in EUR gives "100 EUR".
                    collection[index + i] = new ClientLiabialitiesItemModel
                    {
                        Id = datasourceItem.ID,
                        FullNumber = datasourceItem.NumerPelny,
                        Date1 = datasourceItem.Data1,
                        PaymentDate = datasourceItem.DataPlatnosci,
                        NetCurrency = $"{datasourceItem.WartoscNetto} {datasourceItem.Waluta.Kod}",
                        ToPaid = $"{datasourceItem.WartoscBrutto - datasourceItem.Zaplacono} {datasourceItem.Waluta.Kod}"
                    };
                }
                return newItemsCount;
            }
        }
    }
}
