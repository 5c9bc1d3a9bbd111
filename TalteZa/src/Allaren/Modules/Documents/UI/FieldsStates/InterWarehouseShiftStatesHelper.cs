/*
 * Field-state rules for an inter-warehouse shift document, tied to that document kind by the
 * export attribute. Payment, pricing, receiver, Date2, Description, realization kind, VAT value
 * and gross value are hidden. Both warehouse fields and BranchId get Focus, and the two warehouses
 * also get their own translated labels. BuyerClient keeps its base setting under a new label, and
 * any field not overridden here, such as Date1 or NetValue, keeps the base rules.
 */
using System;
using Allaren.Data.Helpers;
using Allaren.Modules.Documents.Data.Entities;

namespace Allaren.Modules.Documents.UI.FieldsStates
{
    [DocumentFieldStatesHelperExport(EDocumentKind.InterWarehouseShift)]
    public class InterWarehouseShiftStatesHelper : DocumentFieldStatesHelper
    {
        /// <summary>
        /// Hidden fields are built from the Hide state alone rather than from the base setting,
        /// unlike BuyerClient.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> Date2 => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> BuyerClient => () => new FieldStatesHelper.FieldSetting(base.BuyerClient) { Display = NetTranslationsHelper._TX("Kontrahent") };
        protected override Func<FieldStatesHelper.FieldSetting> ReceiverClient => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> PaymentDate => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> PriceGroupId => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> PaymentFormId => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> RealizationDocumentKindId => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> Description => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        /// <summary>
        /// The source and destination warehouses are both editable and carry different labels, so
        /// the two pickers can be told apart.
        /// </summary>
        protected override Func<FieldStatesHelper.FieldSetting> WarehouseId => () => new FieldStatesHelper.FieldSetting(EFieldState.Focus) { Display = NetTranslationsHelper._TX("Magazyn źródłowy") };
        protected override Func<FieldStatesHelper.FieldSetting> Warehouse2Id => () => new FieldStatesHelper.FieldSetting(EFieldState.Focus) { Display = NetTranslationsHelper._TX("Magazyn docelowy") };
        protected override Func<FieldStatesHelper.FieldSetting> BranchId => () => new FieldStatesHelper.FieldSetting(EFieldState.Focus);
        protected override Func<FieldStatesHelper.FieldSetting> GrossValue => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
        protected override Func<FieldStatesHelper.FieldSetting> VatValue => () => new FieldStatesHelper.FieldSetting(EFieldState.Hide);
    }
}
