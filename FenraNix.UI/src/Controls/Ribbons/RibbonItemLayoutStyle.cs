/*
 * Flag set where All, 0x07, equals Large | SmallWithText | SmallWithoutText (1 + 2 + 4).
 */
using System;

namespace FenraNix.UI.Controls.Ribbons
{
    [Flags]
    public enum RibbonItemLayoutStyle
    {
        Default = 0x00,
        Large = 0x01,
        SmallWithText = 0x02,
        SmallWithoutText = 0x04,
        All = 0x07
    }
}
