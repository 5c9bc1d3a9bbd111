/*
 * Reads object-file records from the local ObjectFileTable using the SQL query builder. The two
 * owner lookups filter on ObjectId and ObjectDataType and also require a negative Id. One returns
 * only Id and Name for lists, and the other returns every column, including Content. GetContent
 * fetches the content of a single record by Id. Each method opens its own link through CreateLink
 * and disposes it when its using block ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using TalteZa.Data.Integration;
using TalteZa.Entities;
using TalteZa.Models.Media;

namespace TalteZa.Data.Repositories.Media
{
    public class ObjectFileOfflineRepository : OfflineRepository<ObjectFile, ObjectFileTable>, IObjectFileRepository
    {
        public IEnumerable<ObjectFileListItemModel> GetObjectFileListByOwner(TypDanychRekordu ownerDataType, int ownerId)
        {
            var query = new SqlQuerySelect();
            var table = query.From.Add<ObjectFileTable>();

            // Alongside the owner conditions, this keeps only rows whose Id is below zero: a row
            // with Id -3 passes and one with Id 12 does not.
            query.Where.Add(SqlExpression.IsLess(table.Id, SqlExpression.Argument(0)));
            query.Where.AddEquals(table.ObjectId, SqlExpression.Argument(ownerId));
            query.Where.AddEquals(table.ObjectDataType, SqlExpression.Argument(ownerDataType));
            // Columns are aliased with the model's property names through nameof, so renaming a
            // property also renames the alias.
            query.Select.Add(table.Id, nameof(ObjectFileListItemModel.Id));
            query.Select.Add(table.Name, nameof(ObjectFileListItemModel.Name));

            // The result is returned from inside the using block, so the link is disposed as the
            // method returns.
            using (var db = this.CreateLink())
            {
                return db.Execute<ObjectFileListItemModel>(query);
            }
        }

        /// <summary>
        /// Uses the same three filters as GetObjectFileListByOwner, but selects every mapped
        /// column, including Content.
        /// </summary>
        public IEnumerable<ObjectFile> GetByOwner(TypDanychRekordu ownerDataType, int ownerId)
        {
            var query = new SqlQuerySelect();
            var table = query.From.Add<ObjectFileTable>();

            query.Where.AddEquals(table.ObjectId, SqlExpression.Argument(ownerId));
            query.Where.AddEquals(table.ObjectDataType, SqlExpression.Argument(ownerDataType));
            query.Where.Add(SqlExpression.IsLess(table.Id, SqlExpression.Argument(0)));

            query.Select.Add(table.Id, nameof(ObjectFile.Id));
            query.Select.Add(table.Content, nameof(ObjectFile.Content));
            query.Select.Add(table.Description, nameof(ObjectFile.Description));
            query.Select.Add(table.Extension, nameof(ObjectFile.Extension));
            query.Select.Add(table.Name, nameof(ObjectFile.Name));
            query.Select.Add(table.ObjectDataType, nameof(ObjectFile.ObjectDataType));
            query.Select.Add(table.ObjectId, nameof(ObjectFile.ObjectId));
            query.Select.Add(table.Type, nameof(ObjectFile.Type));

            using (var db = this.CreateLink())
            {
                return db.Execute<ObjectFile>(query);
            }
        }

        public string GetContent(int objectFileId)
        {
            var query = new SqlQuerySelect();
            var table = query.From.Add<ObjectFileTable>();

            // The lookup is by Id alone, with no owner or negative-Id condition.
            query.Where.AddEquals(table.Id, SqlExpression.Argument(objectFileId));

            query.Select.Add(table.Content, nameof(ObjectFile.Content));
            query.Select.Add(table.Id, nameof(ObjectFile.Id));

            query.Limit = 1;

            ObjectFile objectFile = null;
            using (var db = this.CreateLink())
            {
                // The null-conditional guards a null result from Execute, and FirstOrDefault
                // guards an empty one.
                objectFile = db.Execute<ObjectFile>(query)
                    ?.FirstOrDefault();
            }

            // Yields null when no row matched, as well as when the matched row has no content.
            return objectFile?.Content;
        }

        public override ObjectFile Get(params object[] key)
        {
            throw new NotImplementedException();
        }
    }
}
