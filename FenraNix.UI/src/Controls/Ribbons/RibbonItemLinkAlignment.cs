/*
 * Flag set with Default as 0; Left | Right gives 0b11, which has no name.
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    [Flags]
    public enum RibbonItemLinkAlignment
    {
        Default = 0b00,
        Left = 0b01,
        Right = 0b10
    }
}
