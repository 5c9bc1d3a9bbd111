/*
 * Manages phone numbers stored in the local database, each tied to an owning object by a data type
 * and an ID. Deletion and listing build their SQL with the ELMEVEX query builder and filter on
 * that type plus a set of owner IDs. The reverse lookup runs hand-written SQL that searches for a
 * phone fragment across three owner tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELMEVEX.Data.DB;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Models.CRM;

namespace TalteZa.Data.Repositories
{
    public class PhoneNumberOfflineRepository : OfflineRepository<PhoneNumber, PhoneNumberTable>, IPhoneNumberRepository
    {
        public void DeleteByConnectedObjectType(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            using (IDbLink link = CreateLink())
            using (IDbLinkTransaction transaction = link.Begin())
            {
                // A new PhoneNumberTable instance supplies the table name, alias and column names
                // for the DELETE statement.
                PhoneNumberTable t = new PhoneNumberTable();
                ELMEVEX.Sql.SqlQueryDelete query = new ELMEVEX.Sql.SqlQueryDelete(t.Table.ToString(), t.Alias);
                // A row is removed only when its owner type matches and its owner ID is in the
                // given array, all in a single statement.
                query.Where.AddEquals(query.From, t.ConnectedObjectDataType.ColumnName, ELMEVEX.Sql.SqlExpression.Argument(connectedObjectType));
                query.Where.AddIn(query.From, t.ConnectedObjectID.ColumnName, connectedObjectIDs);
                link.Execute(query);
                // Commit runs only after Execute returns, so an exception from the delete leaves
                // the transaction uncommitted.
                transaction.Commit();
            }
        }

        public IList<PhoneNumberListItemModel> GetList(TypDanychRekordu connectedObjectType, int[] connectedObjectIDs)
        {
            var query = new ELMEVEX.Sql.SqlQuerySelect();
            var tPh = query.From.Add<PhoneNumberTable>();

            // Only Id and Number are selected, aliased to match the PhoneNumberListItemModel
            // property names.
            query.Select.Add(tPh.Id, "Id");
            query.Select.Add(tPh.Number, nameof(PhoneNumberListItemModel.Number));

            query.Where.AddEquals(tPh.ConnectedObjectDataType, ELMEVEX.Sql.SqlExpression.Argument(connectedObjectType));
            // Each owner ID is passed as its own query argument, giving one IN-list entry per ID.
            query.Where.AddIn(tPh, tPh.ConnectedObjectID.ColumnName, connectedObjectIDs.Select(x => ELMEVEX.Sql.SqlExpression.Argument(x)).ToArray());

            query.OrderBy.Add(tPh.Number, ELMEVEX.Sql.SqlClauseOrderByEntryType.Asc);

            // The cursor is handed to the returned list instead of being disposed here, and this
            // method opens no link of its own.
            return new DbCursorList<PhoneNumberListItemModel>(DbManager.CursorManager.CreateCursor(query), forEditing: true);
        }

        public IList<PhoneNumberConnectedObject> GetConnectedObjects(string phoneNumber, TypDanychRekordu[] dataTypes)
        {
            // A null or empty number is rejected before any SQL is built.
            ELMEVEX.Utils.Guard.ArgumentNotNullOrEmpty(phoneNumber, nameof(phoneNumber));

            // Single quotes are doubled because the number is inserted straight into the SQL text,
            // inside quoted LIKE patterns.
            string escapedPhoneNumber = phoneNumber.Replace("'", "''");

            // Three SELECTs joined by UNION ALL each look in one owner table for a number or
            // normalized_number that contains the fragment anywhere. Each branch reports as Type
            // the same value it requires of connected_object_data_type. Only the tb_client_person
            // branch fills the ConnectedObject columns, from the person's default client, so the
            // other branches cast NULLs to matching types. UNION ALL keeps duplicates, so an owner
            // with two matching numbers appears twice.
            string sql = string.Format(@"SELECT *
                                    FROM
                                      (SELECT 1 AS ""Type"",
                                              tf_1.id AS ""Id"",
                                              tf_1.name AS ""Name"",
                                              CAST(NULL AS INT) AS ""ConnectedObjectId"",
                                              CAST(NULL AS TEXT) AS ""ConnectedObjectName"",
                                              CAST(NULL AS INT) AS ""ConnectedObjectType""
                                       FROM tb_client AS tf_1
                                       JOIN tb_phone_number AS tj_1 ON((tj_1.connected_object_id) = (tf_1.id))
                                                                AND((tj_1.connected_object_data_type) = (1))
                                       WHERE((tj_1.number)LIKE(('%{0}%')))
                                         OR((tj_1.normalized_number)LIKE(('%{0}%')))) AS tf_1
                                    UNION ALL
                                      SELECT 35 AS ""Type"",
                                              tf_1.id AS ""Id"",
                                              ((tf_1.forename) || (' ')) || (tf_1.surname)AS ""Name"",
                                              tf_1.default_client_id AS ""ConnectedObjectId"",
                                              tj_2.name AS ""ConnectedObjectName"",
                                              1 AS ""ConnectedObjectType""
                                       FROM tb_client_person AS tf_1
                                       JOIN tb_phone_number AS tj_1 ON((tj_1.connected_object_id) = (tf_1.id))
                                                                AND((tj_1.connected_object_data_type) = (35))
                                       JOIN tb_client AS tj_2 ON((tj_2.id) = (tf_1.default_client_id))
                                       WHERE((tj_1.number)LIKE(('%{0}%')))
                                         OR((tj_1.normalized_number)LIKE(('%{0}%')))
                                    UNION ALL
                                      SELECT 11 AS ""Type"",
                                              tf_1.id AS ""Id"",
                                              tf_1.name AS ""Name"",
                                              CAST(NULL AS INT) AS ""ConnectedObjectId"",
                                              CAST(NULL AS TEXT) AS ""ConnectedObjectName"",
                                              CAST(NULL AS INT) AS ""ConnectedObjectType""
                                       FROM tb_basic_data AS tf_1
                                       JOIN tb_phone_number ON(((connected_object_id) = (tf_1.id))
                                                                AND((tf_1.data_type) = (11))
                                                                AND((connected_object_data_type) = (11)))
                                       WHERE((number)LIKE(('%{0}%')))
                                         OR((normalized_number)LIKE(('%{0}%')))", escapedPhoneNumber);

            // The link comes from DbManager directly and is disposed after ToList has read every
            // row.
            using (IDbLink link = DbManager.CreateLink())
                return link.Execute<PhoneNumberConnectedObject>(sql).ToList();
        }
    }
}
