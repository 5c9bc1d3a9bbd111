/*
 * Editor contract typed to DateTimeRange, with DateTime Minimum and Maximum and no AllowNull
 * member.
 */
using System;

namespace FenraNix.UI.Controls.Editors
{
    public interface IDateTimeRangeEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new DateTimeRange Value { get; set; }
        DateTime Minimum { get; set; }
        DateTime Maximum { get; set; }
    }
}
