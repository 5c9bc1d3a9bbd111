namespace ELMEVEX.Sql
{
    using ELMEVEX.Sql.Translation;

    /// <summary>
    /// A query that can be written as SQL.
    /// </summary>
    public interface IQuerySource
    {
        void Translate(SqlTranslator translator);
    }
}
