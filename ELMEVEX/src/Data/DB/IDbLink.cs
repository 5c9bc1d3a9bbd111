namespace ELMEVEX.Data.DB
{
    using System;
    using System.Collections.Generic;
    using ELMEVEX.Sql;

    /// <summary>
    /// A link (connection) to a database. A query given as a format takes its arguments as parameters ({0} is the first).
    /// Entities are mapped by <see cref="ELMEVEX.Data.DB.Entity.EntityTableInfo{T}"/>.
    /// </summary>
    public interface IDbLink : IDisposable
    {
        /// <summary>Begins a transaction; it is rolled back when disposed without <see cref="DbLinkTransaction.Commit"/>.</summary>
        DbLinkTransaction Begin();

        int ExecuteNonQuery(string queryFormat, params object[] args);

        int ExecuteNonQuery(IQuerySource query);

        T ExecuteScalar<T>(string queryFormat, params object[] args);

        T ExecuteScalar<T>(IQuerySource query, T defaultValue = default(T));

        QueryResult Execute(string queryFormat, params object[] args);

        QueryResult Execute(IQuerySource query);

        QueryObjectResult<T> Execute<T>(string queryFormat, params object[] args);

        QueryObjectResult<T> Execute<T>(IQuerySource query, QueryObjectResultPropertyResolver customPropertyResolver = null, QueryObjectResultItemFiller<T> additionalFiller = null);

        IList<T> ExecuteColumnScalars<T>(string queryFormat, params object[] args);

        IList<T> ExecuteColumnScalars<T>(IQuerySource query, T defaultValue = default(T));

        /// <summary>All rows of the entity's table.</summary>
        IEnumerable<T> EntityQuery<T>() where T : class;

        /// <summary>The entity with the key (an object[] for a key of more columns), or null.</summary>
        T GetByKey<T>(object key) where T : class;

        IList<T> InsertReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult = false, IList<string> properties = null, bool excludeProperties = false) where T : class;

        IList<T> UpdateReturning<T>(IEnumerable<T> entities, bool allowUnexpectedResult = true, IList<string> properties = null, bool excludeProperties = false) where T : class;

        IList<T> UpsertReturning<T>(IEnumerable<T> entities, DbUpsertMode mode = DbUpsertMode.InsertOrUpdate, bool allowUnexpectedResult = true, IList<string> properties = null, bool excludeProperties = false) where T : class;

        int Upsert<T>(IEnumerable<T> entities) where T : class;

        int Delete<T>(IEnumerable<T> entities) where T : class;

        int DeleteByKey<T>(object key) where T : class;

        int DeleteManyByKey<T>(IEnumerable<object> keys) where T : class;
    }
}
