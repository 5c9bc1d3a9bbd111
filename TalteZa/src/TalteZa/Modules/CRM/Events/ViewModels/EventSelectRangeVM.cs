/*
 * Dialog view model for choosing a date range and a shift given in days and hours. The date pair
 * keeps its length when the start moves, and the end setter does not let the end fall before the
 * start. A constructor flag can turn off the date group, and validation can demand a non-zero
 * shift.
 */
using TalteZa.Resources;
using TalteZa.UI;
using TalteZa.UI.ViewModels;
using System;
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UINavigationMenu(nameof(Ok))]
    [UIController]
    public class EventSelectRangeVM : TalteZaVM
    {
        private DateTime _startDate;

        private DateTime _endDate;

        private int _days;

        private int _hours;

        private string _title;

        private bool _validateDaysAndHours;

        public bool SelectDatesRange { get; }

        [UILayout(0)]
        public string GroupDatesRange
        {
            get
            {
                return Names.SelectDatesRange;
            }
        }
        /// <summary>
        /// Mirrors SelectDatesRange, which ties the dates group to the selectDatesRange constructor
        /// argument.
        /// </summary>
        public bool GroupDatesRangeCanRead
        {
            get
            {
                return SelectDatesRange;
            }
        }        

        [UILayout(1)]
        public string GroupMoveRange
        {
            get
            {
                return Names.SelectMoveRange;
            }
        }

        [UIGroup(nameof(GroupDatesRange))]
        [UILayout(Row = 0)]
        [UIDateTime(UIDateTimeType.Date)]
        public DateTime StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // The span is taken before the field changes, so it measures the old range. For
                // example, with the end on the 8th at 23:59, moving the start from the 1st to the
                // 10th sets the end to the 17th at 23:59.
                var span = EndDate - StartDate;
                if (SetValue(ref _startDate, value, nameof(StartDate)))
                {
                    EndDate = StartDate.Add(span);
                }
            }
        }

        [UIGroup(nameof(GroupDatesRange))]
        [UILayout(Row = 1)]
        [UIDateTime(UIDateTimeType.Date)]
        public DateTime EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // An end earlier than the start is raised to the start, so the range is never less
                // than zero long.
                if (value < StartDate)
                {
                    value = StartDate;
                }
                SetValue(ref _endDate, value, nameof(EndDate));
            }
        }

        [UIGroup(nameof(GroupMoveRange))]
        [UILayout(Row = 0)]
        public int Days
        {
            get
            {
                return _days;
            }
            set
            {
                SetValue(ref _days, value, nameof(Days));
            }
        }

        [UIGroup(nameof(GroupMoveRange))]
        [UILayout(Row = 1)]
        public int Hours
        {
            get
            {
                return _hours;
            }
            set
            {
                SetValue(ref _hours, value, nameof(Hours));
            }
        }

        public EventSelectRangeVM(string title = null,bool selectDatesRange = true, bool validateDaysAndHours = true)
        {
            // The defaults run from midnight seven days ago to 23:59 today. The fields are set
            // directly, which skips the setters' range shifting and clamping.
            _startDate = DateTime.Now.Date.AddDays(-7);
            _endDate = DateTime.Now.Date.AddDays(1).AddMinutes(-1);
            _title = title;
            _validateDaysAndHours = validateDaysAndHours;
            SelectDatesRange = selectDatesRange;
        }

        /// <summary>
        /// The body is empty; the method is the action that the navigation menu names.
        /// </summary>
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        [UIAction(Behavior = UIActionBehavior.FinishViewModel | UIActionBehavior.ProcessData)]
        public void Ok()
        {

        }

        public override string ToString()
        {
            return _title ?? base.ToString();
        }

        public override void Validate(IModelStateBuilder stateBuilder)
        {
            // Both Days and Hours are flagged when neither is set, unless the constructor turned
            // this check off.
            if (Days == 0 && Hours == 0 && _validateDaysAndHours)
            {
                stateBuilder.AddError(new[] { nameof(Days), nameof(Hours) }, "Podaj liczbę godzin lub minut");
            }

            base.Validate(stateBuilder);
        }
    }
}
