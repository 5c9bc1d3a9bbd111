/*
 * Settings for a date/time range editor that only marks the control as an edit control.
 */
using FenraNix.UI.Annotations;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class DateTimeRangeControlSettings : UIControlSettings
    {
        protected internal override bool IsEdit() => true;
    }
}
