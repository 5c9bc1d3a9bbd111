/*
 * Tracks work periods of the signed-in employee in the local WorkTable. StartWork first closes
 * every open record of that employee through StopWork, then writes a new one with Start set and
 * Finish not assigned. GetCurrentWork reads the newest open record back as a TIDDTO. List queries
 * records by connected objects, employee and date range.
 */
using System;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using System.Linq;
using ELMEVEX.Data.DB;
using ELMEVEX.Sql;
using Vendo.API.DTO;
using Allaren.Logic;

namespace TalteZa.Data.Repositories.CRM
{
    public class WorkOfflineRepository : OfflineRepository<Work, WorkTable>, IWorkRepository
    {
        public void StartWork(TypDanychRekordu dataType, int id)
        {
            //1. Zakończ bieżącą prace (ew. sytuacja naprawcza)
            StopWork();

            //2. Dodaj info o rozpoczęciu pracy
            var entity = new Work
            {
                EmployeeID = ProfileManager.Instance.Profile.VendoUserID.Value,
                ConnectedObjectDataType = (int) dataType,
                ConnectedObjectID = id,
                Start = DateTime.Now,
                StartStop = true
            };

            // ConnectedObjectDataType stores the enum as int, which GetCurrentWork casts back.
            // SetUserChanged(true) is set before Upsert, as on the records closed in StopWork.
            entity.SetUserChanged(true);

            Upsert(entity);
        }

        public void StopWork()
        {
            var (sql, ent1) = GetSelectAll();

            // Open records are those of the current VendoUserID whose Finish is null. All of them
            // get the same current time as Finish and are saved in one Upsert call; nothing is
            // written when none are open.
            sql.Where.AddEquals(ent1.EmployeeId, SqlExpression.Argument(ProfileManager.Instance.Profile.VendoUserID.Value));
            sql.Where.AddIsNull(ent1.Finish);

            var result = DbManager.Execute<Work>(sql).ToList();
            if (result.Any() == false)
            {
                return;
            }

            //Zakończ bieżącą prace
            foreach (var item in result)
            {
                item.Finish = DateTime.Now;
                item.SetUserChanged(true);
            }

            Upsert(result);
        }

        public TIDDTO GetCurrentWork()
        {
            var (sql, ent1) = GetSelectAll();

            sql.Where.AddEquals(ent1.EmployeeId, SqlExpression.Argument(ProfileManager.Instance.Profile.VendoUserID.Value));
            sql.Where.AddIsNull(ent1.Finish);

            // Newest Start comes first and Limit is 1, so if several records are open the one
            // started last is returned.
            sql.OrderBy.Add(ent1.Start, SqlClauseOrderByEntryType.Descending);
            sql.Limit = 1;

            var work = DbManager.Execute<Work>(sql).FirstOrDefault();
            if (work == null)
            {
                return null;
            }

            _ = work.ConnectedObjectDataType;

            return new TIDDTO()
            {
                DataType = (TypDanychRekordu) work.ConnectedObjectDataType,
                ID = work.ConnectedObjectID
            };
        }

        public System.Collections.Generic.IList<Work> List(TypDanychRekordu connectedObjectType, int[] connectedObjectsIds, Allaren.Modules.CRM.Events.Data.Models.WorkListFilter filter)
        {
            var (sql, ent1) = GetSelectAll();

            // When connectedObjectsIds is null, neither the type nor the id filter is applied, so
            // connectedObjectType is ignored. A null filter adds no employee or date condition.
            if (connectedObjectsIds != null)
            {
                sql.Where.AddEquals(ent1.ConnectedObjectType, SqlExpression.Argument((int)connectedObjectType));
                sql.Where.AddIn(ent1, ent1.ConnectedObjectID.ColumnName, connectedObjectsIds.Select(x => SqlExpression.Argument(x)).ToArray());
            }
            if (filter?.EmployeeId != null)
                sql.Where.AddEquals(ent1.EmployeeId, SqlExpression.Argument(filter.EmployeeId.Value));
            var range = ((Allaren.Data.Filters.ListFilter)filter)?.DateRange;
            if (range != null)
            {
                var interval = range.Value.GetInterval();
                // The range is half-open: Start must be at or after interval.Start and before
                // interval.End. For an interval from 08:00 to 16:00, a record starting at 16:00 is
                // left out.
                sql.Where.Add(ent1.Start.IsGreaterOrEqual(SqlExpression.Argument(interval.Start)));
                sql.Where.Add(ent1.Start.IsLess(SqlExpression.Argument(interval.End)));
            }
            sql.OrderBy.Add(ent1.Start, SqlClauseOrderByEntryType.Descending);

            return DbManager.Execute<Work>(sql).ToList();
        }
    }
}
