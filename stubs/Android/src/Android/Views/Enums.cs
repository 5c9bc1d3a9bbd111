// Stands in for the Android.Views enums (Mono.Android) that 006, 009 and 013 name, with Android's values.
using System;

namespace Android.Views;

/// <summary>
/// These enums declare only some of Android's members, at the platform's numbers; any other member
/// is absent.
/// </summary>
public enum Keycode
{
    Back = 4,
    Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9,
    A = 29, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    Period = 56,
    AltLeft = 57,
    AltRight = 58,
    ShiftLeft = 59,
    ShiftRight = 60,
    Tab = 61,
    Space = 62,
    Enter = 66,
    Del = 67,
    Minus = 69,
    Slash = 76,
    Escape = 111,
    CtrlLeft = 113,
    CtrlRight = 114,
}

public enum KeyEventActions
{
    Down = 0,
    Up = 1,
}

[Flags]
public enum MetaKeyStates
{
    None = 0,
    ShiftOn = 1,
    AltOn = 2,
    CtrlOn = 4096,
}

public enum MotionEventActions
{
    Down = 0,
    Up = 1,
    Move = 2,
    Cancel = 3,
}

[Flags]
public enum WindowManagerFlags
{
    KeepScreenOn = 128,
}

[Flags]
public enum GravityFlags
{
    FillVertical = 112,
}

public enum LayerType
{
    None = 0,
    Software = 1,
    Hardware = 2,
}

public enum ViewStates
{
    Visible = 0,
    Invisible = 4,
    Gone = 8,
}

public enum ShowAsAction
{
    Never = 0,
    IfRoom = 1,
    Always = 2,
}

public enum FocusSearchDirection
{
    Backward = 1,
    Forward = 2,
}
