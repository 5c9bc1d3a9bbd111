// Stands in for Android's menu item (the IMenuItem implementation behind IMenu.Add, Mono.Android); Click is the user's tap.
using Android.Graphics.Drawables;

namespace Android.Views;

public sealed class MenuItem : Java.Lang.Object, IMenuItem
{
    private IMenuItemOnMenuItemClickListener _listener;

    internal MenuItem(string title)
    {
        Title = title;
    }

    public string Title { get; }
    public Drawable Icon { get; private set; }
    public ShowAsAction ShowAsAction { get; private set; }

    public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener)
    {
        _listener = menuItemClickListener;
        return this;
    }

    public IMenuItem SetIcon(Drawable icon)
    {
        Icon = icon;
        return this;
    }

    public void SetShowAsAction(ShowAsAction actionEnum) => ShowAsAction = actionEnum;

    /// <summary>
    /// Stands in for the user's tap: runs the listener and gives its result, or false when none is
    /// set. Android's MenuItem has no such member.
    /// </summary>
    public bool Click() => _listener?.OnMenuItemClick(this) ?? false;
}
