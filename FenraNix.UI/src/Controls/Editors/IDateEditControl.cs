/*
 * Date editor contract with a nullable DateTime Value, non-nullable Minimum and Maximum, and
 * AllowNull.
 */
using System;

namespace FenraNix.UI.Controls.Editors
{
    public interface IDateEditControl : IEditControl, IControl, IControlWithReadOnly
    {
        new DateTime? Value { get; set; }
        DateTime Minimum { get; set; }
        DateTime Maximum { get; set; }
        bool AllowNull { get; set; }
    }
}
