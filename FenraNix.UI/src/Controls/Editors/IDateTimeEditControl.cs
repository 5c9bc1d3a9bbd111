/*
 * Same members as IDateEditControl plus a UIDateTimeType Precision, but declared separately rather
 * than derived from it; Value is a nullable DateTime hiding the object Value.
 */
using System;
using FenraNix.UI.Annotations;

namespace FenraNix.UI.Controls.Editors
{
    public interface IDateTimeEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new DateTime? Value { get; set; }
        DateTime Minimum { get; set; }
        DateTime Maximum { get; set; }
        bool AllowNull { get; set; }
        UIDateTimeType Precision { get; set; }
    }
}
