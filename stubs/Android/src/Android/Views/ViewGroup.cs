// Stands in for Android.Views.ViewGroup (Mono.Android): a view holding child views.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;

namespace Android.Views;

public class ViewGroup : View, IViewParent
{
    private readonly List<View> _children = new();

    public ViewGroup(Context context) : base(context)
    {
    }

    public bool DisallowInterceptTouchEvent { get; private set; }

    /// <summary>
    /// Unlike Android, which throws when the child already has a parent, this stub just takes the
    /// child over and leaves it in the old parent's list.
    /// </summary>
    public void AddView(View child)
    {
        _children.Add(child);
        child.Parent = this;
        if (IsAttachedToWindow)
            child.AttachToWindow();
    }

    public void RemoveView(View child)
    {
        if (_children.Remove(child))
        {
            child.Parent = null;
            child.DetachFromWindow();
        }
    }

    public override T FindViewById<T>(int id)
    {
        var found = base.FindViewById<T>(id);
        for (int i = 0; found == null && i < _children.Count; i++)
            found = _children[i].FindViewById<T>(id);
        return found;
    }

    public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
    {
        DisallowInterceptTouchEvent = disallowIntercept;
        Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
    }

    /// <summary>
    /// Draws nothing in this stub and always gives true.
    /// </summary>
    protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime) => true;
}
