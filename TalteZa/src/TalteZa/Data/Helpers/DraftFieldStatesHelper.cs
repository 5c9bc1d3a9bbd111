/*
 * Field settings for drafts. The dates, both client fields, the payment date and the payment form
 * are read-only, and the two dates get new labels; every other field keeps the base defaults.
 */
using System;

namespace TalteZa.Data.Helpers
{
    public class DraftFieldStatesHelper : DocumentFieldStatesHelper
    {
        protected internal DraftFieldStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(Array(EFieldState.Readonly)) { Display = "Data wystawienia" };
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(Array(EFieldState.Readonly)) { Display = "Data sprzedaży" };
        /// <summary>
        /// The empty initializer sets no Display, so this helper gives these fields no label of its
        /// own.
        /// </summary>
        protected override Func<FieldSetting> BuyerClient => () => new FieldSetting(Array(EFieldState.Readonly)) { };
        protected override Func<FieldSetting> ReceiverClient => () => new FieldSetting(Array(EFieldState.Readonly)) { };
        protected override Func<FieldSetting> PaymentDate => () => new FieldSetting(Array(EFieldState.Readonly)) { };
        protected override Func<FieldSetting> PaymentFormId => () => new FieldSetting(Array(EFieldState.Readonly)) { };
    }
}
