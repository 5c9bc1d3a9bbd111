// Stands in for Mono.Data.Sqlite.SynchronizationModes (Mono.Data.Sqlite): SQLite's PRAGMA synchronous levels.
namespace Mono.Data.Sqlite;

public enum SynchronizationModes
{
    Normal = 0,
    Full = 1,
    Off = 2,
}
