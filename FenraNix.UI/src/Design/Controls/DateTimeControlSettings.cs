/*
 * Settings for a date/time editor, together with a display formatter whose pattern depends on the
 * date/time kind and the current culture.
 */
using System;
using FenraNix.UI.Annotations;
using FenraNix.UI.ComponentModel;
using FenraNix.UI.Design.Descriptors;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.Controls
{
    public class DateTimeControlSettings : UIControlSettings
    {
        public UIDateTimeType DateTimeType { get; set; }
        public bool AllowNull { get; set; }

        protected internal override bool IsEdit() => true;

        protected internal override Func<object, object, string> CreateCustomFormatter()
        {
            return (component, value) =>
            {
                // The culture is read on each call, so a culture change affects formatting done
                // later by the same formatter.
                var dateTimeFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat;
                // Example: the DateTime kind joins the short date and short time patterns with a
                // space, Date uses the short date pattern, and any other kind uses the year-month
                // pattern.
                var format = DateTimeType switch
                {
                    UIDateTimeType.DateTime => dateTimeFormat.ShortDatePattern + " " + dateTimeFormat.ShortTimePattern,
                    UIDateTimeType.Date => dateTimeFormat.ShortDatePattern,
                    _ => dateTimeFormat.YearMonthPattern,
                };
                return ColumnDescriptorHelper.Format(value, format);
            };
        }
    }
}
