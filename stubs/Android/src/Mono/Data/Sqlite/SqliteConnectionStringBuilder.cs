// Stands in for Mono.Data.Sqlite.SqliteConnectionStringBuilder (Mono.Data.Sqlite), handing on to Microsoft.Data.Sqlite.
// The pool sizes are dropped (Microsoft.Data.Sqlite pools by itself). SyncMode Full is SQLite's own default and is left
// out of the string; another mode is written as "Synchronous=..." and set by Mono.Data.Sqlite.SqliteConnection on Open.
namespace Mono.Data.Sqlite;

public class SqliteConnectionStringBuilder : Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
{
    public SynchronizationModes SyncMode { get; set; } = SynchronizationModes.Full;

    public override object this[string keyword]
    {
        get => base[keyword];
        set
        {
            var key = keyword.Replace(" ", string.Empty).ToLowerInvariant();
            if (key != "minpoolsize" && key != "maxpoolsize")
                base[keyword] = value;
        }
    }

    public override string ToString()
        => SyncMode == SynchronizationModes.Full ? base.ToString() : $"{base.ToString()};{SqliteConnection.SynchronousKeyword}={SyncMode}";
}
