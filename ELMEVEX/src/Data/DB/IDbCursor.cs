namespace ELMEVEX.Data.DB
{
    using System;

    /// <summary>
    /// The rows of a query, read on demand.
    /// </summary>
    public interface IDbCursor : IDisposable
    {
        QueryResult Read();
    }
}
