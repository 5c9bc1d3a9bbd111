// Stands in for Android.Views.IViewParent (Mono.Android).
namespace Android.Views;

public interface IViewParent
{
    IViewParent Parent { get; }
    void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
}
