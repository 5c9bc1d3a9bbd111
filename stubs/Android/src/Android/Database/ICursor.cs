// Stands in for Android.Database.ICursor (Mono.Android): the rows a content resolver's query returns, read forward.
using System;

namespace Android.Database;

public interface ICursor : IDisposable
{
    int Count { get; }

    bool MoveToNext();

    int GetColumnIndex(string columnName);

    string GetString(int columnIndex);

    int GetInt(int columnIndex);

    void Close();
}
