/*
 * Duration editor contract with a nullable TimeSpan Value, TimeSpan Minimum and Maximum, AllowNull
 * and a UITimeSpanPrecision, following the date-time editor's layout.
 */
using System;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Editors
{
    public interface ITimeSpanEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new TimeSpan? Value { get; set; }
        TimeSpan Minimum { get; set; }
        TimeSpan Maximum { get; set; }
        bool AllowNull { get; set; }
        UITimeSpanPrecision Precision { get; set; }
    }
}
