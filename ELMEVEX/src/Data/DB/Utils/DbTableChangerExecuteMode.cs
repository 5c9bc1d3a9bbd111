namespace ELMEVEX.Data.DB.Utils
{
    /// <summary>
    /// How EntityTable.Update writes the rows.
    /// </summary>
    public enum DbTableChangerExecuteMode
    {
        /// <summary>Updates the row with the key; inserts it when there is none.</summary>
        Upsert,
        /// <summary>The same as <see cref="Upsert"/>.</summary>
        InsertOrUpdate = Upsert,
        /// <summary>Replaces the row with the key (INSERT OR REPLACE).</summary>
        OverrideIt
    }
}
