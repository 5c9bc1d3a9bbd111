/*
 * Data access contract for MobilePrintTemplate records, adding a filtered list and a
 * single-template lookup by data type, kind and subkind.
 */
using System.Collections.Generic;
using Vendo.API.DTO;
using Allaren.Data.Repositories;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.MobilePrintTemplates
{
    public interface IMobilePrintTemplateRepository : IRepository<MobilePrintTemplate>
    {
        IList<MobilePrintTemplate> List(TypDanychRekordu? dataType, int? kind, int? subkind);

        MobilePrintTemplate Find(TypDanychRekordu dataType, int? kind, int? subkind);
    }
}
