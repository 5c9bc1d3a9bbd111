/*
 * Runs SQL over an ADO.NET connection held in a shared state object and maps entities to rows. Raw
 * queries are translated to text and parameters, bound to a command on the state's connection and
 * current transaction, and read fully into memory. Entity writes build INSERT, UPDATE and DELETE
 * statements from the EntityTableInfo mapping and bind every value as a parameter. A transaction
 * is recorded on the state; Begin on a state that already has one returns a transaction whose
 * Commit and Dispose do nothing, leaving the outer one in charge.
 */
namespace ELMEVEX.Data.DB.SQLite
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Common;
    using System.Linq;
    using ELMEVEX.Data.DB.Entity;
    using ELMEVEX.Data.DB.Entity.Schema;
    using ELMEVEX.Sql;
    using ELMEVEX.Sql.Translation;
    using ELMEVEX.Sql.Translation.Rules.Value;

    /// <summary>
    /// A link to an SQLite database over an ADO.NET connection.
    /// </summary>
    public class SQLiteLink : IDbLink
    {
        private readonly SQLiteLinkState m_state;
        /// <summary>
        /// Only a link that owns the connection ends an open transaction and closes the connection
        /// on Dispose; any other link leaves both to the owner.
        /// </summary>
        private readonly bool m_ownsConnection;

        internal SQLiteLink(SQLiteLinkState state, bool ownsConnection)
        {
            m_state = state;
            m_ownsConnection = ownsConnection;
        }

        #region Transactions

        public DbLinkTransaction Begin()
        {
            // Inside an open transaction the returned object has no actions, so its Commit and
            // Dispose change nothing and only the outermost transaction commits or rolls back.
            if (m_state.Transaction != null)
                return new DbLinkTransaction(null, null);
            m_state.Transaction = m_state.Connection.BeginTransaction();
            m_state.Provider.SetTransactionState(m_state);
            return new DbLinkTransaction(() => EndTransaction(true), () => EndTransaction(false));
        }

        private void EndTransaction(bool commit)
        {
            var transaction = m_state.Transaction;
            m_state.Transaction = null;
            // The state and the provider are cleared before the commit or rollback runs, so the
            // state already shows no transaction even when Commit throws.
            m_state.Provider.SetTransactionState(null);
            if (commit)
                transaction.Commit();
            else
                transaction.Rollback();
            transaction.Dispose();
        }

        public void Dispose()
        {
            if (!m_ownsConnection)
                return;
            // A transaction still open when the owning link is disposed is rolled back before the
            // connection closes.
            if (m_state.Transaction != null)
                EndTransaction(false);
            m_state.Connection.Dispose();
        }

        #endregion

        #region Queries

        private static SqlTranslator Translate(string queryFormat, object[] args)
        {
            var translator = new SqlTranslator();
            // Without args the text is written as it is. With args each {n} becomes a parameter,
            // e.g. "... WHERE Id = {0}" with 5 binds 5 rather than writing it into the text.
            if (args == null || args.Length == 0)
                translator.Write(queryFormat);
            else
                translator.WriteFormat(queryFormat, args);
            return translator;
        }

        private DbCommand CreateCommand(SqlTranslator sql)
        {
            var command = m_state.Connection.CreateCommand();
            command.CommandText = sql.Text;
            // Every command joins the state's transaction when one is open; null leaves the
            // command outside any transaction.
            command.Transaction = m_state.Transaction;
            foreach (var parameter in sql.Parameters)
            {
                var p = command.CreateParameter();
                p.ParameterName = parameter.Key;
                p.Value = parameter.Value;
                command.Parameters.Add(p);
            }
            return command;
        }

        private int NonQuery(SqlTranslator sql)
        {
            using (var command = CreateCommand(sql))
                return command.ExecuteNonQuery();
        }

        private QueryResult Query(SqlTranslator sql)
        {
            using (var command = CreateCommand(sql))
            using (var reader = command.ExecuteReader())
            {
                // Names match case-insensitively. For duplicate names only the first column's
                // index is kept, e.g. two columns named Id map Id to index 0.
                var columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (!columns.ContainsKey(reader.GetName(i)))
                        columns.Add(reader.GetName(i), i);
                }
                var rows = new List<QueryResultRow>();
                while (reader.Read())
                {
                    // A fresh array is needed for each row, because the row keeps a reference to
                    // it.
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    rows.Add(new QueryResultRow(columns, values));
                }
                // All rows are read before the reader and the command close, so the result stays
                // usable after the link is disposed.
                return new QueryResult(rows);
            }
        }

        private static T Scalar<T>(QueryResult result, T defaultValue)
        {
            // No row, or NULL in the first column, gives defaultValue; the format overload passes
            // default(T), so an empty result there gives 0 or null.
            if (result.Count == 0 || result[0][0] == null)
                return defaultValue;
            return (T)SqlValueRule.FromDbValue(result[0][0], typeof(T));
        }

        public int ExecuteNonQuery(string queryFormat, params object[] args) => NonQuery(Translate(queryFormat, args));

        public int ExecuteNonQuery(IQuerySource query) => NonQuery(SqlTranslator.Translate(query));

        public T ExecuteScalar<T>(string queryFormat, params object[] args) => Scalar(Query(Translate(queryFormat, args)), default(T));

        public T ExecuteScalar<T>(IQuerySource query, T defaultValue = default(T)) => Scalar(Query(SqlTranslator.Translate(query)), defaultValue);

        public QueryResult Execute(string queryFormat, params object[] args) => Query(Translate(queryFormat, args));

        public QueryResult Execute(IQuerySource query) => Query(SqlTranslator.Translate(query));

        public QueryObjectResult<T> Execute<T>(string queryFormat, params object[] args) => Execute(queryFormat, args).ToObjects<T>();

        public QueryObjectResult<T> Execute<T>(IQuerySource query, QueryObjectResultPropertyResolver customPropertyResolver = null, QueryObjectResultItemFiller<T> additionalFiller = null)
            => Execute(query).ToObjects(customPropertyResolver, additionalFiller);

        /// <summary>
        /// Each row's first column is converted; NULL reaches FromDbValue as null, whereas the
        /// IQuerySource overload below replaces it with defaultValue.
        /// </summary>
        public IList<T> ExecuteColumnScalars<T>(string queryFormat, params object[] args)
            => Execute(queryFormat, args).Select(row => (T)row.GetValue(0, typeof(T))).ToList();

        public IList<T> ExecuteColumnScalars<T>(IQuerySource query, T defaultValue = default(T))
            => Execute(query).Select(row => row[0] == null ? defaultValue : (T)row.GetValue(0, typeof(T))).ToList();

        #endregion

        #region Entities

        /// <summary>
        /// Each column is selected under its property name so that the mapper's lookup by name
        /// finds it, e.g. column item_name of property Name becomes "item_name" AS "Name".
        /// </summary>
        private static string SelectEntity<T>(EntityTableInfo<T> info) where T : class
            => "SELECT " + string.Join(", ", info.Columns.Select(c => $"\"{c.Name}\" AS \"{c.PropertyName}\"")) + " FROM " + info.TableFullName;

        private static string KeyCondition<T>(EntityTableInfo<T> info, SqlTranslator sql, object[] key)
        {
            if (info.PrimaryKey.Count == 0)
                throw new InvalidOperationException($"{info.TableName} has no [Key].");
            var parts = new List<string>();
            // key must hold at least as many values as PrimaryKey has columns; values are matched
            // to columns by position.
            for (int i = 0; i < info.PrimaryKey.Count; i++)
            {
                // The name carries both the key position and the number of parameters already
                // present, so it does not collide with earlier ones, e.g. with two parameters
                // already present a two-column key gets @k0_2 and @k1_3.
                var name = "@k" + i + "_" + sql.Parameters.Count;
                sql.Parameters.Add(new KeyValuePair<string, object>(name, SqlValueRule.ToDbValue(key[i])));
                parts.Add($"\"{info.PrimaryKey[i].Name}\" = {name}");
            }
            return string.Join(" AND ", parts);
        }

        public IEnumerable<T> EntityQuery<T>() where T : class
        {
            var sql = new SqlTranslator().Write(SelectEntity(EntityTableInfo<T>.Instance));
            return Query(sql).ToObjects<T>();
        }

        public T GetByKey<T>(object key) where T : class
        {
            var info = EntityTableInfo<T>.Instance;
            var sql = new SqlTranslator();
            // The key parameters are added before the SELECT text is written; the order does not
            // matter, because parameters are bound by name.
            var condition = KeyCondition(info, sql, info.ToKey(key));
            sql.Write(SelectEntity(info) + " WHERE " + condition);
            // No matching row gives null.
            return Query(sql).ToObjects<T>().FirstOrDefault();
        }

        private static IEnumerable<EntityColumnInfo> Choose(IEnumerable<EntityColumnInfo> columns, IList<string> properties, bool excludeProperties)
        {
            if (properties == null)
                return columns;
            // Key columns always stay. Other columns stay when listed, or, with excludeProperties,
            // when not listed, e.g. {Name} without excludeProperties keeps the keys and Name.
            return columns.Where(c => c.IsKey || properties.Contains(c.PropertyName) != excludeProperties);
        }

        private int Insert<T>(T entity, IList<string> properties, bool excludeProperties) where T : class
        {
            var info = EntityTableInfo<T>.Instance;
            // Only the first key column marked Identity is treated as the identity.
            var identity = info.PrimaryKey.FirstOrDefault(c => c.Generated == DatabaseGeneratedOption.Identity);
            // Computed columns are never written, and an identity key holding null or 0 is left
            // out so that SQLite assigns it.
            var columns = Choose(info.Columns, properties, excludeProperties)
                .Where(c => c.Generated != DatabaseGeneratedOption.Computed)
                .Where(c => c != identity || !IsEmptyKey(c.GetValue(entity)))
                .ToList();
            var sql = new SqlTranslator();
            sql.Write("INSERT INTO " + info.TableFullName);
            // With no column left to write, the row takes every default.
            if (columns.Count == 0)
                sql.Write(" DEFAULT VALUES");
            else
            {
                sql.Write(" (" + string.Join(", ", columns.Select(c => "\"" + c.Name + "\"")) + ") VALUES (");
                for (int i = 0; i < columns.Count; i++)
                {
                    if (i > 0)
                        sql.Write(", ");
                    // Values go in as parameters, in the same order as the column names.
                    sql.WriteArgument(columns[i].GetValue(entity));
                }
                sql.Write(")");
            }
            var affected = NonQuery(sql);
            // a key left empty was given by SQLite (the rowid)
            var key = identity ?? (info.PrimaryKey.Count == 1 ? info.PrimaryKey[0] : null);
            var keyType = key == null ? null : Nullable.GetUnderlyingType(key.Property.PropertyType) ?? key.Property.PropertyType;
            // The rowid comes back as a long and is converted to the key's property type, e.g. an
            // int Id of 0 becomes 17 when SQLite stored the row as rowid 17; a key of another
            // type, or one already set, is left as it is.
            if ((keyType == typeof(int) || keyType == typeof(long)) && IsEmptyKey(key.GetValue(entity)))
                key.SetValue(entity, SqlValueRule.FromDbValue(ExecuteScalar<long>("SELECT last_insert_rowid()"), key.Property.PropertyType));
            return affected;
        }

        /// <summary>
        /// Null, int 0 and long 0 count as empty; values of any other type are never empty here.
        /// </summary>
        private static bool IsEmptyKey(object value) => value == null || (value is int i && i == 0) || (value is long l && l == 0);

        private int Update<T>(T entity, IList<string> properties, bool excludeProperties) where T : class
        {
            var info = EntityTableInfo<T>.Instance;
            // Key columns are never set; they appear only in the WHERE.
            var columns = Choose(info.Columns, properties, excludeProperties)
                .Where(c => !c.IsKey && c.Generated != DatabaseGeneratedOption.Computed)
                .ToList();
            var sql = new SqlTranslator();
            sql.Write("UPDATE " + info.TableFullName + " SET ");
            // With no column left to set, the first key column is set to itself, so the statement
            // stays valid and still reports whether the row exists.
            if (columns.Count == 0)
                sql.Write($"\"{info.PrimaryKey[0].Name}\" = \"{info.PrimaryKey[0].Name}\"");
            for (int i = 0; i < columns.Count; i++)
            {
                if (i > 0)
                    sql.Write(", ");
                sql.Write("\"" + columns[i].Name + "\" = ").WriteArgument(columns[i].GetValue(entity));
            }
            // The key parameters are added after the SET values, so their names follow those.
            var condition = KeyCondition(info, sql, info.GetKey(entity));
            sql.Write(" WHERE " + condition);
            return NonQuery(sql);
        }

        private int Upsert<T>(T entity, IList<string> properties, bool excludeProperties) where T : class
        {
            var info = EntityTableInfo<T>.Instance;
            var key = info.GetKey(entity);
            // A null key part goes straight to an insert. Otherwise an UPDATE that changed no row
            // means none had the key, and the entity is inserted, e.g. Id 5 with no row 5 runs an
            // UPDATE and then an INSERT. A successful update returns 1 whatever count it reported.
            if (key.Any(k => k == null) || Update(entity, properties, excludeProperties) == 0)
                return Insert(entity, properties, excludeProperties);
            return 1;
        }

        /// <summary>
        /// Each entity is read back by its key as a new object, so generated values appear; a key
        /// with no row gives null in the list.
        /// </summary>
        private IList<T> Reread<T>(IEnumerable<T> entities) where T : class
            => entities.Select(e => GetByKey<T>(EntityTableInfo<T>.Instance.GetKey(e))).ToList();

        private static void Check(int affected, bool allowUnexpectedResult)
        {
            // Without allowUnexpectedResult, any count other than 1 throws, after the statement
            // has already run.
            if (affected != 1 && !allowUnexpectedResult)
                throw new InvalidOperationException($"The statement changed {affected} rows instead of 1.");
        }

        public IList<T> InsertReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult = false, IList<string> properties = null, bool excludeProperties = false) where T : class
        {
            // The input is listed first so that it is enumerated once and the same entities are
            // written and then read back.
            var list = entities.ToList();
            foreach (var entity in list)
                Check(Insert(entity, properties, excludeProperties), allowUnexpectedResult);
            return Reread(list);
        }

        public IList<T> UpdateReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult = true, IList<string> properties = null, bool excludeProperties = false) where T : class
        {
            var list = entities.ToList();
            foreach (var entity in list)
                Check(Update(entity, properties, excludeProperties), allowUnexpectedResult);
            return Reread(list);
        }

        public IList<T> UpsertReturning<T>(IEnumerable<T> entities, DbUpsertMode mode = DbUpsertMode.InsertOrUpdate, bool allowUnexpectedResult = true, IList<string> properties = null, bool excludeProperties = false) where T : class
        {
            var list = entities.ToList();
            foreach (var entity in list)
                Check(Upsert(entity, properties, excludeProperties), allowUnexpectedResult);
            return Reread(list);
        }

        /// <summary>
        /// Sums the per-entity results, where an update counts as 1 and an insert counts the rows
        /// it added.
        /// </summary>
        public int Upsert<T>(IEnumerable<T> entities) where T : class => entities.Sum(e => Upsert(e, null, false));

        public int Delete<T>(IEnumerable<T> entities) where T : class
            => entities.Sum(e => DeleteByKey<T>(EntityTableInfo<T>.Instance.GetKey(e)));

        public int DeleteByKey<T>(object key) where T : class
        {
            var info = EntityTableInfo<T>.Instance;
            var sql = new SqlTranslator();
            // key goes through ToKey, so a single value serves a one-column key and an object[]
            // serves a key of several columns.
            var condition = KeyCondition(info, sql, info.ToKey(key));
            sql.Write("DELETE FROM " + info.TableFullName + " WHERE " + condition);
            return NonQuery(sql);
        }

        /// <summary>
        /// Each key is deleted with its own statement, and the counts are summed.
        /// </summary>
        public int DeleteManyByKey<T>(IEnumerable<object> keys) where T : class => keys.Sum(k => DeleteByKey<T>(k));

        #endregion
    }
}
