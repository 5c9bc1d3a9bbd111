/*
 * Builds a client's liabilities list that is filled lazily from the debt report API.
 * GetLiabilitiesList wraps the client id in a report query and returns a LiabilitiesList. When the
 * base lazy list asks for data, LoadCoreAsync fetches the whole report in one call, records the
 * overdue and total amounts, and fills the backing array with one item per document. Later load
 * requests do not fetch again while the array holds entries.
 */
using ELMEVEX.Collections.ObjectModel;
using LiczbyNaSlowaNET;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vendo.API;
using Vendo.API.DTO.CRM;
using Vendo.API.DTO.Dokumenty;
using Allaren.Collections;
using Allaren.Modules.CRM.Clients.Data.Models;
using Allaren.Data.Entities.Utils;
using Vendo.API.DTO;
using Allaren.Modules._Core.ZalledorQueries.Data.Models;
using Allaren.Modules.CRM.CaseProcedures.Data.Models;

namespace Allaren.Modules.CRM.Clients.Logic
{
    public static class ClientLiabilitiesListHelper
    {
        public static IList<ClientLiabialitiesItemModel> GetLiabilitiesList(int clientId)
        {
            return new LiabilitiesList(new RaportZadluzeniaZapytanieDTO()
            {
                Klient = new SzukanyRekordDTO()
                {
                    ID = clientId
                }
            });
        }

        private class LiabilitiesList : LazyList<ClientLiabialitiesItemModel>
        {
            /// <summary>
            /// Count of items newly created by the last load; cleared to null when a load starts
            /// and set only once that load finishes filling the array.
            /// </summary>
            private int? _createdCount;
            private RaportZadluzeniaZapytanieDTO m_query { get; }
            public decimal Overdue { get; private set; }
            public decimal Liabilities { get; private set; }
            public LiabilitiesList(RaportZadluzeniaZapytanieDTO query)
            {
                m_query = query;
            }

            /// <summary>
            /// The requested count does not limit the fetch: it is replaced by the number of
            /// documents in the response. The return value is how many slots were empty before
            /// being filled.
            /// </summary>
            protected override async Task<int> LoadCoreAsync(int index, int count)
            {
                _createdCount = null;

                // A non-empty array means the report is already loaded, so no new items are
                // reported.
                if (_list != null && _list.Length > 0)
                    return 0;

                RaportZadluzeniaDTO response;
                try
                {
                    // Runs the blocking API call on the thread pool so the awaiting caller is not
                    // held while the report is built.
                    response = await Task.Run(() => AllarenApi.CRMKlienci.RaportZadluzenia(m_query));
                }
                catch(Exception)
                {
                    throw;
                }

                Overdue = response.Przeterminowane;
                Liabilities = response.Zadluzenie;
                count = response.Dokumenty.Length;

                // The array is sized from the report only when absent; an empty report gives a
                // zero-length array, which the check above does not treat as loaded.
                if (_list == null)
                    _list = new ClientLiabialitiesItemModel[count];

                var cCount = 0;
                for (var i = 0; i < count; i++)
                {
                    if (_list[index + i] == null)
                        cCount++;
                    var r = response.Dokumenty[i];
                    // Amount due is gross minus paid: gross 150 and paid 40 give ToPaidRaw 110 and
                    // ToPaid "110" followed by the currency code.
                    _list[index + i] = new ClientLiabialitiesItemModel()
                    {
                        Id = r.ID,
                        FullNumber = r.NumerPelny,
                        Date1 = r.Data1,
                        PaymentDate = r.DataPlatnosci,
                        NetCurrency = $"{ r.WartoscNetto} {r.Waluta.Kod }",
                        ToPaid = $"{ r.WartoscBrutto - r.Zaplacono} {r.Waluta.Kod }",
                        ToPaidRaw = r.WartoscBrutto - r.Zaplacono
                    };
                }

                SortList();

                _createdCount = cCount;
                return cCount;
            }

            private void SortList()
            {
            }
        }
    }

}
