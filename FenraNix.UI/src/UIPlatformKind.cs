using System;

namespace FenraNix.UI;

/// <summary>
/// The kinds of UI platform.
/// </summary>
[Flags]
public enum UIPlatformKind
{
    None = 0,
    Desktop = 1,
    Mobile = 2,
    Web = 4,
    Cocoa = 8,
    Blazor = 16,
    Gtk = 32,
    MessageBox = 64,
    Phone = Mobile,
    MobileAndDesktop = Mobile | Desktop,
    Full = Desktop | Mobile | Web | Cocoa | Blazor | Gtk,
}
