/*
 * Field settings for order documents. Each override returns a factory that builds a new
 * FieldSetting from a base setting, or for Date3 from an explicit visible and read-only state, and
 * sets the Polish label shown for that field.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class OrderFieldStatesHelper : DocumentFieldStatesHelper
    {
        protected internal OrderFieldStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(base.Date2) { Display = "Data realizacji" };
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(base.Date2) { Display = "Data wpływu" };
        protected override Func<FieldSetting> Date3 => () => new FieldSetting(Array(EFieldState.Visible, EFieldState.Readonly)) { Display = "U klienta" };
        protected override Func<FieldSetting> BuyerClient => () => new FieldSetting(base.BuyerClient) { Display = "Zamawiający" };
    }
}
