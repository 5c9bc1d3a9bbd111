namespace ELMEVEX.Data.DB
{
    using System.Reflection;

    /// <summary>
    /// Gives the value of a property from a row; null leaves the property to the column of its name.
    /// </summary>
    public delegate object QueryObjectResultPropertyResolver(PropertyInfo property, QueryResultRow data);
}
