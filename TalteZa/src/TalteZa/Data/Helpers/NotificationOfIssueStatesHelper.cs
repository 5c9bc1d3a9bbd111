/*
 * Sets up fields for an issue notification. Both dates and both clients are relabelled on top of
 * their base settings. Date3 gets explicit states instead of the base rule, and the realization
 * document kind is hidden. Other fields follow DocumentFieldStatesHelper.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class NotificationOfIssueStatesHelper : DocumentFieldStatesHelper
    {
        protected internal NotificationOfIssueStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        protected override Func<FieldSetting> Date1 { get { return () => new FieldSetting(base.Date1) { Display = "Data realizacji" }; } }
        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(base.Date2) { Display = "Data wpływu" }; } }
        /// <summary>
        /// Date3 does not use the base setting. Its FieldSetting is built from two states, Visible
        /// and Readonly, and labelled as the date at the client. How the two states combine is
        /// decided by FieldSetting.
        /// </summary>
        protected override Func<FieldSetting> Date3 { get { return () => new FieldSetting(EFieldState.Visible, EFieldState.Readonly) { Display = "U klienta" }; } }
        
        protected override Func<FieldSetting> BuyerClient { get { return () => new FieldSetting(base.BuyerClient) { Display = "Zamawiający" }; } }
        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(base.ReceiverClient) { Display = "Odbiorca" }; } }
        
        protected override Func<FieldSetting> RealizationDocumentKindId { get { return () => new FieldSetting(EFieldState.Hide); } }
    }
}
