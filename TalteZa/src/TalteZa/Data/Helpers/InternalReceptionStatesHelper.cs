/*
 * Field settings for internal receptions, which hide most of the form: the second date, receiver,
 * payment date, price group, payment form, realization document kind, description, and the net and
 * VAT values. BranchId is set visible, and GrossValue is not overridden, so it keeps the base
 * default.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class InternalReceptionStatesHelper : DocumentFieldStatesHelper
    {
        protected internal InternalReceptionStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(EFieldState.Hide) { };
        /// <summary>
        /// Starts from the base buyer setting, keeping its visible state, and only changes the
        /// label.
        /// </summary>
        protected override Func<FieldSetting> BuyerClient => () => new FieldSetting(base.BuyerClient) { Display = "Kontrahent" };
        protected override Func<FieldSetting> ReceiverClient => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> PaymentDate => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> PriceGroupId => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> PaymentFormId => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> RealizationDocumentKindId => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> Description => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> BranchId => () => new FieldSetting(EFieldState.Visible) { };
        protected override Func<FieldSetting> NetValue => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> VatValue => () => new FieldSetting(EFieldState.Hide) { };
    }
}
