namespace ELMEVEX.Data.DB
{
    /// <summary>
    /// Completes an object read from a row.
    /// </summary>
    public delegate void QueryObjectResultItemFiller<T>(T item, QueryResultRow data);
}
