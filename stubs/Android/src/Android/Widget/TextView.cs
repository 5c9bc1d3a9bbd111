// Stands in for Android.Widget.TextView (Mono.Android): a text view's text and appearance. OnEditorAction is the
// keyboard's action key (Done, Next, ...), raising EditorAction.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget;

public class TextView : View
{
    public TextView(Context context) : base(context)
    {
    }

    public event EventHandler<EditorActionEventArgs> EditorAction;

    public Typeface Typeface { get; set; } = Typeface.Default;
    public float TextSize { get; set; } = 14;
    public ColorStateList TextColors { get; private set; } = ColorStateList.ValueOf(Color.Black);
    public string Text { get; set; }
    public ImeAction ImeOptions { get; set; }
    public InputTypes InputType { get; set; }
    public IKeyListener KeyListener { get; set; }
    public bool ShowSoftInputOnFocus { get; set; } = true;
    public int CompoundDrawablePadding { get; set; }
    public Drawable[] CompoundDrawables { get; private set; } = new Drawable[4];

    public void SetTextColor(Color color) => TextColors = ColorStateList.ValueOf(color);

    public void SetTextColor(ColorStateList colors) => TextColors = colors;

    public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        => CompoundDrawables = new[] { left, top, right, bottom };

    /// <summary>
    /// This only raises EditorAction, unhandled and with no key event; Android's onEditorAction
    /// also runs the default action when no listener handles it, such as moving focus on Next or
    /// closing the keyboard on Done.
    /// </summary>
    public void OnEditorAction(ImeAction actionCode)
        => EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));

    public class EditorActionEventArgs : EventArgs
    {
        public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
        {
            Handled = handled;
            ActionId = actionId;
            Event = e;
        }

        public bool Handled { get; set; }
        public ImeAction ActionId { get; }
        public KeyEvent Event { get; }
    }

    public interface IOnEditorActionListener
    {
        bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e);
    }
}
