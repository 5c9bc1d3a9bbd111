/*
 * Sets up fields for a receipt. The sale date, payment date and buyer keep their base settings
 * under new labels. The second date, receiver, price group, realization kind, second warehouse and
 * branch are hidden, and the main warehouse gets fixed states.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class ReceiptStatesHelper : DocumentFieldStatesHelper
    {
        protected internal ReceiptStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        protected override Func<FieldSetting> Date1 { get { return () => new FieldSetting(base.Date1) { Display = "Data sprzedaży" }; } }

        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> BuyerClient { get { return () => new FieldSetting(base.BuyerClient) { Display = "Nabywca" }; } }

        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> PaymentDate { get { return () => new FieldSetting(base.PaymentDate) { Display = "Data płatności" }; } }
        
        protected override Func<FieldSetting> PriceGroupId { get { return () => new FieldSetting(EFieldState.Hide); } }

        protected override Func<FieldSetting> RealizationDocumentKindId { get { return () => new FieldSetting(EFieldState.Hide); } }

        /// <summary>
        /// The main warehouse ignores its base setting. It is built from Visible and Readonly, the
        /// same pair of states NotificationOfIssueStatesHelper uses for Date3.
        /// </summary>
        protected override Func<FieldSetting> WarehouseId { get { return () => new FieldSetting(EFieldState.Visible, EFieldState.Readonly) { Display = "Magazyn" }; } }
        protected override Func<FieldSetting> Warehouse2Id { get { return () => new FieldSetting(EFieldState.Hide); } }

        /// <summary>
        /// The branch is hidden here, while the shift, internal issue and internal order helpers
        /// set it to the enum's zero state.
        /// </summary>
        protected override Func<FieldSetting> BranchId { get { return () => new FieldSetting(EFieldState.Hide); } }
    }
}
