/*
 * Sets up fields for a pro forma invoice. Date1 is labelled as the issue date and Date2 as the
 * validity date, the receiver is relabelled, and the realization document kind is hidden.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class ProformaInvoiceStatesHelper : DocumentFieldStatesHelper
    {
        protected internal ProformaInvoiceStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        protected override Func<FieldSetting> Date1 { get { return () => new FieldSetting(base.Date1) { Display = "Data wystawienia" }; } }

        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(base.Date2) { Display = "Data ważności" }; } }

        /// <summary>
        /// BuyerClient is not overridden, so only the receiver gets a new label.
        /// </summary>
        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(base.ReceiverClient) { Display = "Odbiorca" }; } }

        protected override Func<FieldSetting> RealizationDocumentKindId { get { return () => new FieldSetting(EFieldState.Hide); } }
    }
}
