/*
 * Sets up fields for an internal issue document. It hides the second date, the receiver, payment,
 * price group, payment form, realization kind, description, net value and VAT. The buyer is
 * relabelled on its base setting and the branch is fixed to the enum's zero value. GrossValue and
 * both warehouse fields are not overridden, so they follow the base class.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class InternalIssueStatesHelper : DocumentFieldStatesHelper
    {
        protected internal InternalIssueStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(EFieldState.Hide); } }
        /// <summary>
        /// This is the only override here that builds on the base factory, and it replaces only
        /// Display.
        /// </summary>
        protected override Func<FieldSetting> BuyerClient { get { return () => new FieldSetting(base.BuyerClient) { Display = "Kontrahent" }; } }
        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> PaymentDate { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> PriceGroupId { get { return () => new FieldSetting(EFieldState.Hide); } }
        protected override Func<FieldSetting> PaymentFormId { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> RealizationDocumentKindId { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> Description { get { return () => new FieldSetting(EFieldState.Hide); } }

        /// <summary>
        /// The branch ignores the base setting and always gets the enum's zero state.
        /// </summary>
        protected override Func<FieldSetting> BranchId { get { return () => new FieldSetting(default(EFieldState)); } }

        protected override Func<FieldSetting> NetValue { get { return () => new FieldSetting(EFieldState.Hide); } }
        protected override Func<FieldSetting> VatValue { get { return () => new FieldSetting(EFieldState.Hide); } }
    }
}
