// Stands in for Android's menu of a toolbar (the IMenu implementation behind Toolbar.Menu, Mono.Android).
using System.Collections.Generic;

namespace Android.Views;

public sealed class Menu : Java.Lang.Object, IMenu
{
    private readonly List<MenuItem> _items = new();

    public IReadOnlyList<MenuItem> Items => _items;

    public void Clear() => _items.Clear();

    public IMenuItem Add(string title)
    {
        var item = new MenuItem(title);
        _items.Add(item);
        return item;
    }
}
