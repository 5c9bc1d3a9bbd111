// Stands in for Android.Database.MatrixCursor (Mono.Android): a cursor over rows held in memory.
using System;
using System.Collections.Generic;

namespace Android.Database;

public class MatrixCursor : Java.Lang.Object, ICursor
{
    private readonly string[] _columns;
    private readonly List<object[]> _rows = new();
    private int _position = -1;

    public MatrixCursor(string[] columnNames) => _columns = columnNames;

    public int Count => _rows.Count;

    public void AddRow(object[] columnValues) => _rows.Add(columnValues);

    /// <summary>
    /// Android stops the position at Count; here each further call counts past it.
    /// </summary>
    public bool MoveToNext() => ++_position < _rows.Count;

    public int GetColumnIndex(string columnName) => Array.IndexOf(_columns, columnName);

    public string GetString(int columnIndex) => _rows[_position][columnIndex]?.ToString();

    public int GetInt(int columnIndex) => Convert.ToInt32(_rows[_position][columnIndex]);

    public void Close() => _rows.Clear();
}
