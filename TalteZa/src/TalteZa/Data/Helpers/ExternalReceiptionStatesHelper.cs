/*
 * Field settings for external receptions. Both dates and both client fields keep their base
 * settings under new labels, while the realization document kind and the price group are hidden.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class ExternalReceiptionStatesHelper : DocumentFieldStatesHelper
    {
        protected internal ExternalReceiptionStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        /// <summary>
        /// Starts from the base Date2 setting, not base Date1, so the first date takes the second
        /// date's base states.
        /// </summary>
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(base.Date2) { Display = "Data przyjęcia" };
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(base.Date2) { Display = "Data dokumentu" };
        protected override Func<FieldSetting> BuyerClient => () => new FieldSetting(base.BuyerClient) { Display = "Dostawca" };
        protected override Func<FieldSetting> ReceiverClient => () => new FieldSetting(base.ReceiverClient) { Display = "Nadawca" };
        protected override Func<FieldSetting> RealizationDocumentKindId => () => new FieldSetting(EFieldState.Hide) { };
        protected override Func<FieldSetting> PriceGroupId => () => new FieldSetting(EFieldState.Hide) { };
    }
}
