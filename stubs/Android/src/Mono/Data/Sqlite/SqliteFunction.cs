// Stands in for Mono.Data.Sqlite.SqliteFunction (Mono.Data.Sqlite): a user-defined SQL function. RegisterFunction takes
// a class marked with [SqliteFunction]; each connection Mono.Data.Sqlite.SqliteConnection opens gets it, an aggregate
// as Microsoft.Data.Sqlite's CreateAggregate (Step per row with its 1-based number, Final per group).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Mono.Data.Sqlite;

public abstract class SqliteFunction : IDisposable
{
    private static readonly List<Type> s_registered = new();

    public static void RegisterFunction(Type typ)
    {
        if (typ.GetCustomAttribute<SqliteFunctionAttribute>() == null)
            throw new ArgumentException($"{typ} has no [SqliteFunction] attribute.", nameof(typ));
        lock (s_registered)
        {
            if (!s_registered.Contains(typ))
                s_registered.Add(typ);
        }
    }

    public virtual void Step(object[] args, int stepNumber, ref object contextData)
    {
    }

    public virtual object Final(object contextData) => null;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    internal static void AddRegisteredTo(Microsoft.Data.Sqlite.SqliteConnection connection)
    {
        Type[] types;
        lock (s_registered)
            types = s_registered.ToArray();
        foreach (var type in types)
        {
            var attribute = type.GetCustomAttribute<SqliteFunctionAttribute>();
            // Scalar and collation functions make Open throw here, whereas Mono.Data.Sqlite calls
            // their Invoke or Compare; Arguments is not passed on, so any number of arguments
            // reaches Step.
            if (attribute.FuncType != FunctionType.Aggregate)
                throw new NotSupportedException($"{type}: only aggregate functions are handed on.");
            var function = (SqliteFunction)Activator.CreateInstance(type);
            connection.CreateAggregate<AggregateState, object>(attribute.Name, default,
                (state, args) =>
                {
                    var data = state.Data;
                    function.Step(args, state.Steps + 1, ref data);
                    return new AggregateState(data, state.Steps + 1);
                },
                state => function.Final(state.Data));
        }
    }

    private readonly record struct AggregateState(object Data, int Steps);
}
