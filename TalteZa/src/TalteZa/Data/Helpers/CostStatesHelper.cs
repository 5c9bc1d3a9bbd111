/*
 * Adjusts the inherited document field rules from DocumentFieldStatesHelper for a cost document by
 * giving new labels to three dates, both client fields and the payment date. Fields that are not
 * overridden here follow the base class.
 */
using System;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class CostStatesHelper : DocumentFieldStatesHelper
    {
        /// <summary>
        /// Adds no construction logic; the model and the optional label provider are passed
        /// straight to the base constructor.
        /// </summary>
        protected internal CostStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }

        /// <summary>
        /// Each override returns a factory that builds a new FieldSetting on every call. It starts
        /// from the base class's factory for the same field and sets only Display.
        /// </summary>
        protected override Func<FieldSetting> Date1 { get { return () => new FieldSetting(base.Date1) { Display = "Data otrzymania" }; } }
        protected override Func<FieldSetting> Date2 { get { return () => new FieldSetting(base.Date2) { Display = "Data dokumentu" }; } }
        protected override Func<FieldSetting> Date3 { get { return () => new FieldSetting(base.Date3) { Display = "Operacja gosp." }; } }

        protected override Func<FieldSetting> BuyerClient { get { return () => new FieldSetting(base.BuyerClient) { Display = "Rozrachunek z" }; } }
        protected override Func<FieldSetting> ReceiverClient { get { return () => new FieldSetting(base.ReceiverClient) { Display = "Kontrahent" }; } }

        protected override Func<FieldSetting> PaymentDate { get { return () => new FieldSetting(base.PaymentDate) { Display = "Płatność" }; } }
    }
}
