// Stands in for the remote API's DB/SelectJson: runs the query's SQL for real on an in-memory SQLite database made of the
// stored rows (collection "DB.{table}", each row its table's columns) of the tables that the query's FROM and JOINs name,
// and hands the result back as a JSON text: an array of rows, each an object of the query's columns by their names.
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;

namespace TalteZa.Stubs.ApiServer;

public sealed class SqlApi
{
    private readonly RecordStore _store;

    public SqlApi(RecordStore store)
    {
        _store = store;
    }

    public JValue SelectJson(string sql)
    {
        var tables = Regex.Matches(sql ?? "", @"\b(?:FROM|JOIN)\s+(\w+)", RegexOptions.IgnoreCase).Select(m => m.Groups[1].Value).Distinct().ToList();
        if (tables.Count == 0)
            throw new ApiError(400, "BadRequest", "Zapytanie bez FROM");
        using var db = new SqliteConnection("Data Source=:memory:");
        db.Open();
        foreach (var table in tables)
            Fill(db, table);
        var rows = new JArray();
        using (var select = db.CreateCommand())
        {
            select.CommandText = sql;
            try
            {
                using var reader = select.ExecuteReader();
                while (reader.Read())
                {
                    var row = new JObject();
                    for (var i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : JToken.FromObject(reader.GetValue(i));
                    rows.Add(row);
                }
            }
            catch (SqliteException e)
            {
                throw new ApiError(400, "BadRequest", e.Message);
            }
        }
        return new JValue(rows.ToString(Newtonsoft.Json.Formatting.None));
    }

    /// <summary>The table with the columns its stored rows have, and the rows.</summary>
    private void Fill(SqliteConnection db, string table)
    {
        var records = _store.Collection("DB." + table);
        var columns = records.SelectMany(r => r.Properties().Select(p => p.Name)).Distinct().ToList();
        if (columns.Count == 0)
            throw new ApiError(400, "BadRequest", $"Nie ma tabeli {table}");
        using var create = db.CreateCommand();
        create.CommandText = $"CREATE TABLE \"{table}\" ({string.Join(", ", columns.Select(c => $"\"{c}\""))})";
        create.ExecuteNonQuery();
        foreach (var record in records)
        {
            using var insert = db.CreateCommand();
            insert.CommandText = $"INSERT INTO \"{table}\" VALUES ({string.Join(", ", columns.Select((c, i) => "$p" + i))})";
            for (var i = 0; i < columns.Count; i++)
                insert.Parameters.AddWithValue("$p" + i, (record[columns[i]] as JValue)?.Value ?? System.DBNull.Value);
            insert.ExecuteNonQuery();
        }
    }
}
