// Stands in for Android.Views.KeyEvent (Mono.Android): a key press, with the character it types (letters, digits,
// space and Enter, as a hardware keyboard or a keyboard-wedge scanner gives them).
namespace Android.Views;

public class KeyEvent : Java.Lang.Object
{
    public KeyEvent(KeyEventActions action, Keycode code, MetaKeyStates metaState = MetaKeyStates.None)
    {
        Action = action;
        KeyCode = code;
        MetaState = metaState;
    }

    public KeyEventActions Action { get; }
    public Keycode KeyCode { get; }
    public MetaKeyStates MetaState { get; }
    public int UnicodeChar => GetUnicodeChar(MetaState);

    public int GetUnicodeChar(MetaKeyStates metaState)
    {
        bool shift = (metaState & MetaKeyStates.ShiftOn) != 0;
        if (KeyCode >= Keycode.A && KeyCode <= Keycode.Z)
            return (shift ? 'A' : 'a') + (KeyCode - Keycode.A);
        if (KeyCode >= Keycode.Num0 && KeyCode <= Keycode.Num9)
            return '0' + (KeyCode - Keycode.Num0);
        return KeyCode switch
        {
            Keycode.Space => ' ',
            Keycode.Enter => '\n',
            Keycode.Minus => shift ? '_' : '-',
            Keycode.Period => '.',
            Keycode.Slash => '/',
            _ => 0,
        };
    }
}
