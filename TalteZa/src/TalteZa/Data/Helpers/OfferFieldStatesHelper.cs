/*
 * Field settings for offers. Both dates start from the base Date2 setting under new labels, the
 * buyer keeps its base setting under a new label, and the receiver and payment date are hidden.
 */
using System;

namespace TalteZa.Data.Helpers
{
    public class OfferFieldStatesHelper : DocumentFieldStatesHelper
    {
        protected internal OfferFieldStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(base.Date2) { Display = "Data Wystawienia" };
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(base.Date2) { Display = "Data ważności" };
        protected override Func<FieldSetting> ReceiverClient => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> PaymentDate => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> BuyerClient => () => new FieldSetting(base.BuyerClient) { Display = "Dla" };
    }
}
