/*
 * Dialog model collecting source parameters (a date range, an employee and several event kinds)
 * and a shift given in days and hours. The source group's read flag follows SelectDatesRange,
 * which is fixed at construction, while the shift group has no such flag. Validate demands a
 * non-zero shift unless the constructor turned that check off, and then defers to the base
 * validation.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Allaren.Data;
using Allaren.UI.ViewModels;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.UI.Attributes;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    [UIController]
    public class EventSelectRangeVM : TalteZaVM
    {
        private int _days;
        private int _hours;
        private string _title;
        private bool _validateDaysAndHours;

        [DisplayName("Wybierz zakres dat")]
        public bool SelectDatesRange { get; }

        [UILayout(0)]
        [UIGroup]
        public string GroupParameters => "Podaj parametry źródłowe"._TX();
        /// <summary>
        /// Mirrors SelectDatesRange, so it cannot change after construction.
        /// </summary>
        public bool GroupParametersCanRead => SelectDatesRange;

        [UILayout(1)]
        [UIGroup]
        public string GroupMoveRange => "Określ przesunięcie"._TX();

        [UIGroup(nameof(GroupParameters))]
        [UILayout(33, Row = 0)]
        [DisplayName("Okres od")]
        public DateTimeRange DateRange { get; set; }

        [UIGroup(nameof(GroupParameters))]
        [UILayout(1)]
        [VendoUIDictionary(VendoDictionaryType.Employee)]
        [DisplayName("Pracownik")]
        public int? Employee { get; set; }
        /// <summary>
        /// Returns false in every state.
        /// </summary>
        public bool EmployeeCanWrite => false;

        [UIGroup(nameof(GroupParameters))]
        [UILayout(2)]
        [VendoUIDictionary(VendoDictionaryType.EventKind, IsMultiple = true)]
        [DisplayName("Rodzaj")]
        public IList<int> Kinds { get; set; }

        [UIGroup(nameof(GroupMoveRange))]
        [UILayout(51, Row = 0)]
        [DisplayName("Dni")]
        public int Days
        {
            get => _days;
            set => SetValue(ref _days, value, nameof(Days));
        }

        [UIGroup(nameof(GroupMoveRange))]
        [UILayout(60, Row = 1)]
        [DisplayName("Godziny")]
        public int Hours
        {
            get => _hours;
            set => SetValue(ref _hours, value, nameof(Hours));
        }

        /// <summary>
        /// The defaults give no title, the date-range selection shown, and the shift check on.
        /// </summary>
        public EventSelectRangeVM(string title = null, bool selectDatesRange = true, bool validateDaysAndHours = true)
        {
            _title = title;
            _validateDaysAndHours = validateDaysAndHours;
            SelectDatesRange = selectDatesRange;
        }

        [UIIcon(typeof(AppIcons), "Ok")]
        [DisplayName("Ok")]
        public void Ok()
        {
        }

        /// <summary>
        /// With no title given, the caption falls back to the base ToString.
        /// </summary>
        public override string ToString() => _title ?? base.ToString();

        public override void Validate(FenraNix.UI.Components.DataStateBuilder stateBuilder)
        {
            // Only both being zero is rejected. Days 0 and Hours 3 passes, negative values pass,
            // and the error is attached to both fields at once. With validation off, zero and zero
            // is accepted.
            if (Days == 0 && Hours == 0 && _validateDaysAndHours)
                stateBuilder.AddError(new[] { nameof(Days), nameof(Hours) }, "Podaj liczbę godzin lub minut"._TX());

            base.Validate(stateBuilder);
        }
    }
}
