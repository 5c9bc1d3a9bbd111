// Plays Android's part (what the user sees and touches): one numbered thing on the screen (a label, field, switch,
// button, list row, tab, toolbar or menu item, dialog button) and what tap/type/select do with it.
using System;
using System.Collections.Generic;

namespace AndroidHost;

internal sealed class ScreenItem
{
    public ScreenItem(string kind, string text)
    {
        Kind = kind;
        Text = text;
    }

    public int Number { get; set; }
    public string Kind { get; }
    public string Text { get; }
    public Action Tap { get; set; }
    // A long touch (a list's row: starts choosing rows).
    public Action Hold { get; set; }
    public Action<string> Type { get; set; }
    // A finger drawn across a list row ("left" or "right").
    public Action<string> Swipe { get; set; }
    // Chooses one of Options (by its text or its number, from 1).
    public Action<string> Select { get; set; }
    public IReadOnlyList<string> Options { get; set; }
}
