/*
 * Edits a duration as separate hours and minutes fields. The fields are filled from a getter and,
 * after each actual change, write back through a setter. The second constructor adapts callers
 * that store a whole number of minutes.
 */
using ELMEVEX.Utils;
using System;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using FenraNix.UI.Design;
    using FenraNix.UI.XamForms;
    using Allaren.UI.ViewModels;
    using Xamarin.Forms;

    public class DurationVM : VendoBaseVM
    {
        [UIBrowsable(false)]
        public bool CanWrite { get; set; }

        private int _minutes = 0;
        private int _hours = 0;

        private Func<TimeSpan> _getter;
        private Action<TimeSpan> _setter;

        [UILabel(Show = false)]
        [UINumeric(Minimum = 0, Unit = "h")]
        [UILayout(0, 0)]
        [UIEditorBinding("TextColor", "TextColor")]
        public int Hours
        {
            get { return this._hours; }
            set
            {
                // The setter runs only when SetValue reports an actual change, so assigning the
                // current value writes nothing.
                if (this.SetValue("Hours", ref this._hours, value))
                {
                    this.CallSetter();
                }
            }
        }
        [UILabel(Show = false)]
        [UINumeric(Minimum = 0, Maximum = 59, Unit = "min")]
        [UILayout(0, 1)]
        [UIEditorBinding("TextColor", "TextColor")]
        public int Minutes
        {
            get { return this._minutes; }
            set
            {
                if (this.SetValue("Minutes", ref this._minutes, value))
                {
                    this.CallSetter();
                }
            }
        }

        /// <summary>
        /// Converts between minutes and TimeSpan: a null getter counts as 0 minutes, and any
        /// seconds are dropped on write by the cast of TotalMinutes to int.
        /// </summary>
        public DurationVM(Func<int> getter, Action<int> setter) : this(() => TimeSpan.FromMinutes(getter?.Invoke() ?? 0), (x) => setter((int)x.TotalMinutes))
        {

        }

        [UIBrowsable(false)]
        public Color TextColor { get; set; } = XamFormsTypesConverter.ToColor(UIPlatform.Current.ThemeManager.CurrentTheme.ResolveColor("@primary-text"));


        public DurationVM(Func<TimeSpan> getter, Action<TimeSpan> setter)
        {
            Guard.ArgumentNotNull(getter, nameof(getter));
            Guard.ArgumentNotNull(setter, nameof(setter));

            this._getter = getter;
            this._setter = setter;

            // Hours holds whole hours, which may exceed 23, and minutes holds the remainder. For
            // example, 135 minutes gives Hours 2 and Minutes 15.
            this._hours = (int)getter().TotalHours;
            this._minutes = (getter().Minutes);
        }

        private void CallSetter()
        {
            // Recombines the two fields. For example, Hours 2 and Minutes 15 give 135 minutes.
            this._setter(TimeSpan.FromMinutes(this.Hours * 60 + this.Minutes));
        }
    }
}
