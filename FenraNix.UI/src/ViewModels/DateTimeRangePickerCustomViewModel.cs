/*
 * Dialog model for a custom date-time range made of a precision, an offset and a size. The
 * constructor fills the precision choices Day, Week, Month and Year with localized labels. Range
 * is rebuilt from the three inputs on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FenraNix.UI.Annotations;
using FenraNix.UI.Platform.Resources;

namespace FenraNix.UI.ViewModels
{
    [UIWindowLayout(MinWidth = 400, MinHeight = 200)]
    internal class DateTimeRangePickerCustomViewModel
    {
        [UIDisplay(typeof(Strings), nameof(Strings.DateTimeRangePickerCustomViewModel_RangeType))]
        [UILayout(11, Row = 0)]
        [UIDictionary(nameof(DateTimePartSource), ValueMember = nameof(KeyValuePair<DateTimePrecision, string>.Key), DisplayMember = nameof(KeyValuePair<DateTimePrecision, string>.Value))]
        public DateTimePrecision RangeType { get; set; }
        public IList<KeyValuePair<DateTimePrecision, string>> DateTimePartSource { get; }


        [UIDisplay(typeof(Strings), nameof(Strings.DateTimeRangePickerCustomViewModel_Offset))]
        [UILayout(17, Row = 1)]
        [Range(-10000, 10000)]
        public int Offset { get; set; }


        [UIDisplay(typeof(Strings), nameof(Strings.DateTimeRangePickerCustomViewModel_Range))]
        [UILayout(27, Row = 3)]
        public DateTimeRange Range => new(RangeType, Offset, Size);

        [UIDisplay(typeof(Strings), nameof(Strings.DateTimeRangePickerCustomViewModel_Size))]
        [UILayout(22, Row = 2)]
        [Range(1, 10000)]
        public int Size { get; set; } = 1;


        public DateTimeRangePickerCustomViewModel()
        {
            DateTimePartSource = new List<KeyValuePair<DateTimePrecision, string>>()
            {
                new(DateTimePrecision.Day, Strings.DateRangePicker_Day),
                new(DateTimePrecision.Week, Strings.DateRangePicker_Week),
                new(DateTimePrecision.Month, Strings.DateRangePicker_Month),
                new(DateTimePrecision.Year, Strings.DateRangePicker_Year),
            };
        }


        [UICommand(UICommandSection.NavigationPanel, UIKey.None, 42)]
        public void Ok() { }

        public override string ToString() => Strings.DateRangePicker_CustomRange;
    }
}
