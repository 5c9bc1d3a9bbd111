/*
 * Base for repositories over the local database. Before an ILogicEntity is saved, it gets a
 * negative Id if it has none, and a row stored under its previous Id is rekeyed to the current
 * one. After saving, a user change is logged as a MobileRecord entry, and deleting the entity
 * removes that entry. The select helpers build queries whose columns are aliased to entity
 * property names.
 */
using System;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Sql;
using Allaren.Data.Repositories;
using TalteZa.Entities;
using ELMEVEX.Data.DB;

namespace TalteZa.Data.Repositories
{
	public class OfflineRepository<TEntity, TEntityTable> : DbRepository<TEntity> where TEntity : class where TEntityTable : SqlTable, new()
	{
		/// <summary>
		/// The next negative Id to hand out, shared by all saves through this instance. It stays
		/// null until the first entity without an Id is saved.
		/// </summary>
		private int? m_nextFakeId;

		public virtual TypDanychRekordu? DataType => null;

		/// <inheritdoc/>
		protected override IDbLink CreateLink()
		{
			return DbManager.CreateLink();
		}

		/// <inheritdoc/>
		protected override void OnUpdating(TEntity entity)
		{
			if (entity is ILogicEntity logicEntity)
			{
				using (var link = CreateLink())
				{
					if (logicEntity.Id == null)
					{
						if (m_nextFakeId == null)
						{
							var entityTable = EntityTableInfo<TEntity>.Instance;
							var maxId = link.ExecuteScalar<int?>($"SELECT min({entityTable.PrimaryKey[0].Name}) FROM {entityTable.TableFullName}");
							// maxId holds the smallest stored key. With a minimum of -5 the next
							// Id is -6. With a positive minimum, or an empty table where the
							// comparison with null is false, numbering starts at -1.
							m_nextFakeId = maxId <= 0 ? maxId - 1 : -1;
						}
						logicEntity.Id = m_nextFakeId.Value;
						m_nextFakeId--;
					}
					var oldId = logicEntity.GetOldId();
					if (oldId != null)
					{
						var entityTable = EntityTableInfo<TEntity>.Instance;
						var sqlUpdate = new SqlQueryUpdate(entityTable.TableFullName);
						var idColumn = entityTable.GetColumnByPropertyName(nameof(ILogicEntity.Id)).Name;
						sqlUpdate.Set.Add(idColumn, SqlExpression.Argument(logicEntity.Id));
						// Rewrites the key of the row stored under the old Id to the entity's
						// current Id. The old Id is then cleared, so the rewrite happens only
						// once.
						sqlUpdate.Where.Add(SqlExpression.AreEquals(sqlUpdate.Table.Column(idColumn), SqlExpression.Argument(oldId.Value)));
						DbManager.ExecuteNonQuery(sqlUpdate);
						logicEntity.SetOldId(null);
						OnIdChanged(entity, oldId.Value);
					}
				}
			}
		}

		/// <inheritdoc/>
		protected override void OnUpdated(TEntity entity)
		{
			if (entity is ILogicEntity logicEntity && logicEntity.GetUserChanged())
			{
				var now = DateTime.Now;
				// An existing entry for the same Id and data type is reused, so each record keeps
				// one entry holding its latest modification time.
				var record = UnitOfWork.Instance.MobileRecordRepository.Get(logicEntity.Id.Value, (int)logicEntity.GetDataType()) ?? new MobileRecord
				{
					RecordId = logicEntity.Id.Value,
					RecordDataType = (int)logicEntity.GetDataType()
				};
				record.Modified = now;
				UnitOfWork.Instance.MobileRecordRepository.Upsert(record);
				// Clearing the flag keeps later saves from logging another entry until the flag is
				// set again.
				logicEntity.SetUserChanged(false);
			}
		}

		/// <inheritdoc/>
		protected override void OnDeleted(TEntity entity)
		{
			if (entity is ILogicEntity logicEntity)
			{
				UnitOfWork.Instance.MobileRecordRepository.Delete(logicEntity.Id, (int)logicEntity.GetDataType());
			}
		}

		/// <inheritdoc/>
		protected virtual void OnIdChanged(TEntity entity, int oldId)
		{
		}

		/// <summary>
		/// Tworzy zapytanie pobierające wszystkie kolumny z encji
		/// </summary>
		/// <returns>Zapytanie pobierające wszystkie kolumny z encji</returns>
		public (SqlQuerySelect query, TEntityTable table) GetSelectAll()
		{
			var querySelect = GetSelect();
			var table = querySelect.table;
			var query = querySelect.query;
			this.AddEntityColumns(query, table);
			return (query, table);
		}

		/// <summary>
		/// Tworzy zapytanie pusty select, ale z utworzoną tabelą
		/// </summary>
		/// <returns>Zapytanie pusty select, ale z utworzoną tabelą</returns>
		public (SqlQuerySelect query, TEntityTable table) GetSelect()
		{
			var query = new SqlQuerySelect();
			var table = query.From.Add<TEntityTable>();
			return (query, table);
		}

		/// <summary>
		/// Dodaje do zapytania kolumny z encji
		/// </summary>
		/// <param name="q">Zapytanie</param>
		/// <param name="table">Tabela</param>
		protected void AddEntityColumns(SqlQuerySelect q, SqlTable table)
		{
			foreach (var column in EntityTableInfo<TEntity>.Instance.Columns)
			{
				// Each column is aliased to its property name, so rows can be mapped back onto the
				// entity.
				q.Select.Add(table, column.Name, column.PropertyName);
			}
		}
	}
}
