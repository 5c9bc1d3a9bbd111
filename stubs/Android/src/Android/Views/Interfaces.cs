// Stands in for the Android.Views menu interfaces (Mono.Android) that 009 calls.
using Android.Graphics.Drawables;

namespace Android.Views;

public interface IMenu
{
    void Clear();
    IMenuItem Add(string title);
}

public interface IMenuItem
{
    IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
    IMenuItem SetIcon(Drawable icon);
    void SetShowAsAction(ShowAsAction actionEnum);
}

public interface IMenuItemOnMenuItemClickListener
{
    bool OnMenuItemClick(IMenuItem item);
}
