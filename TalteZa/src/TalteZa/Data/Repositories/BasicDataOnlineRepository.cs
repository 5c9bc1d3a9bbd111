/*
 * Loads BasicData dictionary entries for the record type fixed at construction, and picks the
 * source by that type. One type comes from a direct SQL query whose JSON result is deserialized
 * and sorted. Another comes from the price-group API call, and all others from the generic record
 * enumeration call. Both API paths fill a local list through a callback.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data;
using Allaren.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using Allaren.Logic;

namespace TalteZa.Data.Repositories
{
    public class BasicDataOnlineRepository : Repository<BasicData>, IDictionaryRepository<BasicData>
    {
        public override TypDanychRekordu? DataType { get; }

        public BasicDataOnlineRepository(TypDanychRekordu type)
        {
            DataType = type;
        }

        public IList<BasicData> GetList()
        {
            if (DataType == TypDanychRekordu.PRACOWNIK)
            {
                // Only active rows are selected; the aliased Id and Code columns feed BasicData,
                // and Code is built by joining two columns with a space.
                var rows = ModelManager.FromString<BasicData[]>(ProfileManager.Instance.Api.SecureContext.DB
                    .SelectJson("SELECT p_idpracownika AS Id, p_imie || ' ' || p_nazwisko AS Code FROM tb_pracownicy " +
                                "WHERE p_czyaktywny=true"));
                foreach (var el in rows)
                {
                    // The query does not fill Name or EDataType, so they are set here, and the
                    // sort below relies on Name.
                    el.Name = el.Code;
                    el.EDataType = TypDanychRekordu.PRACOWNIK;
                }
                return rows.OrderBy(x => x.Name).ToList();
            }

            if (DataType == TypDanychRekordu.REJESTR_MAGAZYNOWY)
            {
                var list = new List<BasicData>();
                AllarenSynchronizeHelper.ReadApiArray(AllarenQueryHelper.GetArticlePriceGroupQuery(),
                    dto => ProfileManager.Instance.Api.AllarenUserContext.MagazynTowary.GrupyCen(dto),
                    dtos => list.AddRange(dtos.Select(AllarenMapper.ReadArticlePriceGroup)));

                return list;
            }

            {
                var list = new List<BasicData>();
                // DataType.Value cannot throw here because the constructor only accepts a
                // non-nullable value.
                AllarenSynchronizeHelper.ReadApiListSimple(AllarenQueryHelper.GetBasicDataQuery(DataType.Value),
                    dto => ProfileManager.Instance.Api.SecureContext.DB.WyliczRekordy(dto),
                    dtos => list.AddRange(dtos.Select(x => AllarenMapper.ReadBasicData(x, DataType.Value))));
                return list;
            }
        }
    }
}
