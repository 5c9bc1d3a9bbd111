// Stands in for Android.Views.MotionEvent (Mono.Android): one touch, at a point in pixels.
namespace Android.Views;

public sealed class MotionEvent : Java.Lang.Object
{
    private readonly float _x;
    private readonly float _y;

    public MotionEvent(MotionEventActions action, float x, float y)
    {
        ActionMasked = action;
        _x = x;
        _y = y;
    }

    public MotionEventActions ActionMasked { get; }

    public float GetX() => _x;
    public float GetY() => _y;
}
