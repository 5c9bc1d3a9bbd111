/*
 * Field settings for invoices. Both dates start from the base Date2 setting and differ only in
 * their labels, while every other field keeps the base defaults.
 */
using System;

namespace TalteZa.Data.Helpers
{
    public class InvoiceFieldStatesHelper : DocumentFieldStatesHelper
    {
        protected internal InvoiceFieldStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(base.Date2) { Display = "Data sprzedaży" };
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(base.Date2) { Display = "Data wystawiania" };
    }
}
