/*
 * Looks up mobile print templates in the local MobilePrintTemplateTable. List turns each filter
 * argument into an equality test, or into an IS NULL test when it is missing. Kind is considered
 * only when dataType is given, and subkind only when kind is given. Every query also requires
 * IsActive and IsDefault to be true. Find merges three List calls, from generic to specific, and
 * picks the most specific matching template.
 */
using System.Collections.Generic;
using System.Linq;
using ELMEVEX;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Allaren.Data.Integration.Helpers;
using TalteZa.Data.Integration;
using TalteZa.Entities;

namespace TalteZa.Data.Repositories.MobilePrintTemplates
{
    public class MobilePrintTemplateOfflineRepository : OfflineRepository<MobilePrintTemplate, MobilePrintTemplateTable>, IMobilePrintTemplateRepository
    {
        public IList<MobilePrintTemplate> List(TypDanychRekordu? dataType, int? kind, int? subkind)
        {
            var sql = new SqlQuerySelect();
            var t = sql.From.Add<MobilePrintTemplateTable>("mpt");

            sql.Select.Add(t.Id, nameof(MobilePrintTemplate.Id));
            sql.Select.Add(t.Name, nameof(MobilePrintTemplate.Name));
            sql.Select.Add(t.Content, nameof(MobilePrintTemplate.Content));
            sql.Select.Add(t.DataType, nameof(MobilePrintTemplate.DataType));
            sql.Select.Add(t.Kind, nameof(MobilePrintTemplate.Kind));
            sql.Select.Add(t.Subkind, nameof(MobilePrintTemplate.Subkind));
            sql.Select.Add(t.IsActive, nameof(MobilePrintTemplate.IsActive));
            sql.Select.Add(t.IsDefault, nameof(MobilePrintTemplate.IsDefault));

            // Example: dataType X, kind 5 and subkind null give DataType = X, Kind = 5 and Subkind
            // IS NULL. When dataType is null, only DataType IS NULL is added, and kind and subkind
            // are ignored.
            if (dataType.HasValue)
            {
                sql.Where.AddEquals(t.DataType, SqlExpression.Argument(dataType.Value));
                if (kind.HasValue)
                {
                    sql.Where.AddEquals(t.Kind, SqlExpression.Argument(kind.Value));
                    if (subkind.HasValue)
                        sql.Where.AddEquals(t.Subkind, SqlExpression.Argument(subkind.Value));
                    else sql.Where.AddIsNull(t.Subkind);
                }
                else sql.Where.AddIsNull(t.Kind);
            }
            else sql.Where.AddIsNull(t.DataType);
            
            sql.Where.AddEquals(t.IsActive, SqlExpression.Argument(true));
            sql.Where.AddEquals(t.IsDefault, SqlExpression.Argument(true));

            // Runs through DbManager rather than CreateLink, and materializes the rows with
            // ToList.
            return DbManager.Execute<MobilePrintTemplate>(sql).ToList();
        }

        public MobilePrintTemplate Find(TypDanychRekordu dataType, int? kind, int? subkind)
        {
            // When kind is null, the second and third calls add Kind IS NULL just as the first
            // does, so all three ask for the same rows.
            var items = CollectionHelper.Combine(
                List(dataType, null, null),
                List(dataType, kind, null),
                List(dataType, kind, subkind));

            // With kind 5 and subkind 2, the first choice is a template with both values, then any
            // template with Kind 5, then whatever item comes first.
            if (kind.HasValue && subkind.HasValue)
                return items.FirstOrDefault(x => x.Kind == kind && x.Subkind == subkind)
                    ?? items.FirstOrDefault(x => x.Kind == kind)
                    ?? items.FirstOrDefault();

            // A subkind given without a kind plays no part in the choice.
            if (kind.HasValue)
                return items.FirstOrDefault(x => x.Kind == kind) ?? items.FirstOrDefault();

            // Returns null when none of the three queries found a template.
            return items.FirstOrDefault();
        }
    }
}
