namespace ELMEVEX.Data.DB
{
    /// <summary>
    /// How an upsert writes an entity.
    /// </summary>
    public enum DbUpsertMode
    {
        /// <summary>Updates the row with the entity's key; inserts it when there is none.</summary>
        InsertOrUpdate
    }
}
