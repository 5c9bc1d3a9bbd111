/*
 * Field-state rules for document correction screens. Each override starts from the base setting
 * for a field and replaces its States with two entries, editability first and Visible second.
 * Nearly every field is fixed Readonly, while Date1, Date2 and Description are Focus until the
 * document model reports IsCreated and Readonly after that. Each setting is a Func, so its states
 * are rebuilt on every call and that switch follows the document's current state. Fields that are
 * not overridden here keep the base rules.
 */
using System;
using Allaren.Data.Entities;
using Allaren.Data.Entities.Core;
using Allaren.Data.Helpers;
using Allaren.Modules.Documents.UI.ViewModels;

namespace Allaren.Modules.Documents.UI.FieldsStates
{
    public class CorrectionsStatesHelper : DocumentFieldStatesHelper
    {
        private readonly IDocumentKind _kind;

        /// <summary>
        /// new(base.BranchId) starts from the base setting and then sets only States; every field
        /// below repeats this pattern.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> BranchId => () => new(base.BranchId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> BuyerClient => () => new(base.BuyerClient)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        /// <summary>
        /// IsCreated is checked when the Func runs, not when the helper is built. A new document
        /// gives Focus here, and after it is created the same call gives Readonly.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> Date2 => () => new(base.Date2)
        {
            States = new[] { Document.Model.IsCreated() ? EFieldState.Readonly : EFieldState.Focus, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> Date3 => () => new(base.Date3)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> Date1 => () => new(base.Date1)
        {
            States = new[] { Document.Model.IsCreated() ? EFieldState.Readonly : EFieldState.Focus, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> FullNumber => () => new(base.FullNumber)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> ReceiverClient => () => new(base.ReceiverClient)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> StatusId => () => new(base.StatusId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> PaymentDate => () => new(base.PaymentDate)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> PriceGroupId => () => new(base.PriceGroupId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> PaymentFormId => () => new(base.PaymentFormId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> RealizationDocumentKindId => () => new(base.RealizationDocumentKindId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        /// <summary>
        /// Description follows the same rule as Date1 and Date2: it can be edited only before the
        /// document is created.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> Description => () => new(base.Description)
        {
            States = new[] { Document.Model.IsCreated() ? EFieldState.Readonly : EFieldState.Focus, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> WarehouseId => () => new(base.WarehouseId)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> Warehouse2Id => () => new(base.Warehouse2Id)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        /// <summary>
        /// NetValue, VatValue and GrossValue are shown on a correction but can never be edited.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> NetValue => () => new(base.NetValue)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> VatValue => () => new(base.VatValue)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        protected override Func<FieldStatesHelper.FieldSetting> GrossValue => () => new(base.GrossValue)
        {
            States = new[] { EFieldState.Readonly, EFieldState.Visible }
        };

        /// <summary>
        /// The view model goes to SetModel first. The setting Funcs read Document.Model only when
        /// they are invoked, not during construction.
        /// </summary>
        public CorrectionsStatesHelper(DocumentVM model)
        {
            this.SetModel(model);
            this._kind = model.DocumentKind;
        }
    }
}
