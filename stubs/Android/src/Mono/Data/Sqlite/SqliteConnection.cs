// Stands in for Mono.Data.Sqlite.SqliteConnection (Mono.Data.Sqlite), handing on to Microsoft.Data.Sqlite: a Mono-style
// connection string (Synchronous) is understood, and the functions registered with SqliteFunction.RegisterFunction are
// added to every connection it opens.
using System;
using System.Linq;

namespace Mono.Data.Sqlite;

public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
{
    internal const string SynchronousKeyword = "Synchronous";

    private readonly string _synchronous;

    public SqliteConnection(string connectionString) : base(Split(connectionString, out var synchronous))
    {
        _synchronous = synchronous;
    }

    public override void Open()
    {
        base.Open();
        if (_synchronous != null)
        {
            using var command = CreateCommand();
            command.CommandText = "PRAGMA synchronous = " + _synchronous.ToUpperInvariant();
            command.ExecuteNonQuery();
        }
        SqliteFunction.AddRegisteredTo(this);
    }

    /// <summary>
    /// Microsoft.Data.Sqlite rejects keywords it does not know, so Synchronous is cut out here:
    /// "Data Source=a.db;Synchronous=off" gives "Data Source=a.db" and the mode Off.
    /// </summary>
    private static string Split(string connectionString, out string synchronous)
    {
        synchronous = null;
        var parts = (connectionString ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries).ToList();
        var sync = parts.FirstOrDefault(p => p.Split('=')[0].Trim().Equals(SynchronousKeyword, StringComparison.OrdinalIgnoreCase));
        if (sync == null)
            return connectionString;
        synchronous = Enum.Parse<SynchronizationModes>(sync.Split('=')[1].Trim(), true).ToString();
        parts.Remove(sync);
        return string.Join(";", parts);
    }
}
