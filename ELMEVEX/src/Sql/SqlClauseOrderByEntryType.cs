namespace ELMEVEX.Sql
{
    /// <summary>
    /// Ascending and Descending are aliases sharing the values of Asc and Desc.
    /// </summary>
    public enum SqlClauseOrderByEntryType
    {
        Asc,
        Ascending = Asc,
        Desc,
        Descending = Desc
    }
}
