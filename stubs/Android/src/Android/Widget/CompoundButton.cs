// Stands in for Android.Widget.CompoundButton (Mono.Android): a two-state button; a change of Checked reaches the listener.
using Android.Content;

namespace Android.Widget;

public abstract class CompoundButton : Button
{
    private bool _checked;
    private IOnCheckedChangeListener _listener;

    protected CompoundButton(Context context) : base(context)
    {
    }

    public bool Checked
    {
        get => _checked;
        set
        {
            if (_checked == value)
                return;
            _checked = value;
            _listener?.OnCheckedChanged(this, value);
        }
    }

    /// <summary>
    /// Xamarin's CheckedChange event is absent, so only this listener hears changes.
    /// </summary>
    public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

    public interface IOnCheckedChangeListener
    {
        void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
    }
}
