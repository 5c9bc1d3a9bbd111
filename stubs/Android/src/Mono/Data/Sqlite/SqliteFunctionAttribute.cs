// Stands in for Mono.Data.Sqlite.SqliteFunctionAttribute and FunctionType (Mono.Data.Sqlite).
using System;

namespace Mono.Data.Sqlite;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class SqliteFunctionAttribute : Attribute
{
    public string Name { get; set; }
    public int Arguments { get; set; } = -1;
    /// <summary>
    /// Must be Aggregate here; any other type makes Open throw.
    /// </summary>
    public FunctionType FuncType { get; set; }
}

public enum FunctionType
{
    Scalar = 0,
    Aggregate = 1,
    Collation = 2,
}
