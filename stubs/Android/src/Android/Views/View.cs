// Stands in for Android.Views.View (Mono.Android): a native view, holding its state (padding, colours, visibility,
// focus) without drawing anything. Touches reach it through DispatchTouchEvent.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views;

public class View : Java.Lang.Object
{
    public View(Context context)
    {
        Context = context;
    }

    public Context Context { get; }
    public int Id { get; set; }
    public IViewParent Parent { get; internal set; }
    public int Width { get; set; }
    public int Height { get; set; }
    /// <summary>
    /// Always null in this stub, even once attached, unlike Android, which gives the window's token
    /// while the view is attached.
    /// </summary>
    public IBinder WindowToken => null;
    public Drawable Background { get; set; }
    public Color BackgroundColor { get; private set; }
    public ColorStateList BackgroundTintList { get; set; }
    public ViewStates Visibility { get; set; }
    public virtual bool Clickable { get; set; }
    public virtual bool Enabled { get; set; } = true;
    public bool IsAttachedToWindow { get; private set; }
    public bool IsFocused { get; private set; }
    public int PaddingLeft { get; private set; }
    public int PaddingTop { get; private set; }
    public int PaddingRight { get; private set; }
    public int PaddingBottom { get; private set; }
    public LayerType LayerType { get; private set; }

    public void SetPadding(int left, int top, int right, int bottom)
    {
        PaddingLeft = left;
        PaddingTop = top;
        PaddingRight = right;
        PaddingBottom = bottom;
    }

    public virtual void SetBackgroundColor(Color color) => BackgroundColor = color;

    public void SetBackground(Drawable background) => Background = background;

    public virtual void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

    /// <summary>
    /// Does nothing in this stub; Android schedules a redraw of the view.
    /// </summary>
    public void Invalidate()
    {
    }

    /// <summary>
    /// Focus here depends only on Enabled, unlike Android, which also needs the view to be
    /// focusable and visible.
    /// </summary>
    public bool RequestFocus()
    {
        IsFocused = Enabled;
        return IsFocused;
    }

    // No layout here: no view is found in a direction.
    public virtual View FocusSearch(FocusSearchDirection direction) => null;

    public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;

    public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

    public virtual bool OnTouchEvent(MotionEvent e) => Clickable;

    protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
    {
    }

    protected virtual void OnAttachedToWindow()
    {
    }

    protected virtual void OnDetachedFromWindow()
    {
    }

    protected virtual void OnConfigurationChanged(Configuration newConfig)
    {
    }

    // Called by a parent that is attached, or by the host for a root view.
    public void AttachToWindow()
    {
        if (IsAttachedToWindow)
            return;
        IsAttachedToWindow = true;
        OnAttachedToWindow();
        OnLayout(true, 0, 0, Width, Height);
    }

    public void DetachFromWindow()
    {
        if (!IsAttachedToWindow)
            return;
        IsAttachedToWindow = false;
        OnDetachedFromWindow();
    }

    public interface IOnClickListener
    {
        void OnClick(View v);
    }
}
