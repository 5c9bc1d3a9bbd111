namespace ELMEVEX.Data.DB
{
    /// <summary>
    /// Opens links (connections) to one database.
    /// </summary>
    public interface IDbLinkProvider
    {
        IDbLink CreateLink();

        IDbCursorManager CreateCursorManager();
    }
}
