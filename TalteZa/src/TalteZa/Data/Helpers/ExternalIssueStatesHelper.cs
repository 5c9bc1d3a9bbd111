/*
 * Field settings for external issues. Both dates start from the base Date2 setting under new
 * labels, and the realization document kind is hidden.
 */
using System;
using TalteZa.Data.Settings;
using TalteZa.Entities;

namespace TalteZa.Data.Helpers
{
    public class ExternalIssueStatesHelper : DocumentFieldStatesHelper
    {
        protected internal ExternalIssueStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
        }
        protected override Func<FieldSetting> Date1 => () => new FieldSetting(base.Date2) { Display = "Data wydania" };
        /// <summary>
        /// Hidden when the current WZInWarehousePrices setting is on and visible otherwise, with
        /// the setting read each time the factory runs.
        /// </summary>
        protected override Func<FieldSetting> Date2 => () => new FieldSetting(base.Date2) { Display = "Data wystawiania", States = Array(SettingsManager.Current.WZInWarehousePrices ? EFieldState.Hide : EFieldState.Visible) };
        protected override Func<FieldSetting> RealizationDocumentKindId => () => new FieldSetting(EFieldState.Hide) { };
    }
}
