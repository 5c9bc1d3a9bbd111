namespace ELMEVEX.Data.DB
{
    using System.Collections.Generic;

    /// <summary>
    /// The rows of a query read as objects: each property takes the column of its name (or of its [Column] name).
    /// </summary>
    public class QueryObjectResult<T> : List<T>
    {
    }
}
