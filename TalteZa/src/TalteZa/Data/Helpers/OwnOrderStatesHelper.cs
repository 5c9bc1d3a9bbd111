/*
 * Sets up fields for an own order. It uses the same four relabels as the reception notification
 * helper but hides only the price group. The realization document kind therefore stays as the base
 * class defines it.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class OwnOrderStatesHelper : DocumentFieldStatesHelper
    {
        protected internal OwnOrderStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        protected override Func<FieldSetting> Date1 { get { return () => new FieldSetting(base.Date1) { Display = "Data realizacji" }; } }

        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(base.Date2) { Display = "Data zgłoszenia" }; } }

        protected override Func<FieldSetting> BuyerClient { get { return () => new FieldSetting(base.BuyerClient) { Display = "Adresat" }; } }

        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(base.ReceiverClient) { Display = "Dla" }; } }

        /// <summary>
        /// This is the only field hidden here, with a fixed Hide state that ignores the base
        /// setting.
        /// </summary>
        protected override Func<FieldSetting> PriceGroupId { get { return () => new FieldSetting(EFieldState.Hide); } }
    }
}
