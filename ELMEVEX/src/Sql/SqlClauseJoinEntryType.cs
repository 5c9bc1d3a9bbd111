namespace ELMEVEX.Sql
{
    /// <summary>
    /// LeftJoin and LeftOuterJoin are aliases of Left, written as LEFT JOIN.
    /// </summary>
    public enum SqlClauseJoinEntryType
    {
        Inner,
        Left,
        LeftJoin = Left,
        LeftOuterJoin = Left
    }
}
