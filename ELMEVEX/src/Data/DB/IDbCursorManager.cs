namespace ELMEVEX.Data.DB
{
    using ELMEVEX.Sql;

    /// <summary>
    /// Makes cursors over queries, read when a list needs the rows.
    /// </summary>
    public interface IDbCursorManager
    {
        IDbCursor CreateCursor(IQuerySource query);
    }
}
