// Plays Android's part (the display): the current screen as lines of text, with its numbered items.
using System.Collections.Generic;
using System.Text;

namespace AndroidHost;

internal sealed class Screen
{
    private readonly StringBuilder _text = new();
    private readonly List<ScreenItem> _items = new();

    public IReadOnlyList<ScreenItem> Items => _items;

    public string Text => _text.ToString();

    public void Line(int depth, string text) => _text.Append(' ', depth * 2).AppendLine(text);

    // Numbers the item and writes its line: "[N] kind: text".
    public ScreenItem Add(int depth, ScreenItem item)
    {
        _items.Add(item);
        item.Number = _items.Count;
        Line(depth, $"[{item.Number}] {item.Kind}{(string.IsNullOrEmpty(item.Text) ? "" : ": " + item.Text)}");
        return item;
    }

    // Several items on one line ("tabs: [4] *Clients  [5] Events").
    public void AddRow(int depth, string caption, IEnumerable<ScreenItem> items)
    {
        var line = new StringBuilder(caption).Append(':');
        foreach (var item in items)
        {
            _items.Add(item);
            item.Number = _items.Count;
            line.Append("  [").Append(item.Number).Append("] ").Append(item.Text);
        }
        Line(depth, line.ToString());
    }

    public ScreenItem Find(int number) => number >= 1 && number <= _items.Count ? _items[number - 1] : null;
}
