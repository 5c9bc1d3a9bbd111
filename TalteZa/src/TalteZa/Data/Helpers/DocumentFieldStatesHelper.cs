/*
 * Describes, per document kind, how each field of a document form is shown (visible, hidden or
 * read-only) and under which label. The base constructor registers one setting factory per field
 * with Set, reading virtual properties, so a subclass for a kind overrides only the fields that
 * differ. GetHelperForKind picks the helper for a kind. For models that are not a
 * DocumentGeneralVM, it first prefers one exported through the export manager; exported helpers
 * are created without a model and receive it afterwards through SetModel.
 */
using System;
using System.Linq;
using TalteZa.Entities;
using TalteZa.Modules.Documents.ViewModels;

namespace TalteZa.Data.Helpers
{
    public class DocumentFieldStatesHelper : FieldStatesHelper
    {
        /// <summary>
        /// Null whenever the model is not a DocumentGeneralVM, as the as cast gives no exception.
        /// </summary>
        protected DocumentGeneralVM Document => m_model as DocumentGeneralVM;

        /// <summary>
        /// Each default is a factory rather than a setting, so an override can build a new
        /// FieldSetting from base.X and change only its label or states.
        /// </summary>
        protected virtual Func<FieldSetting> FullNumber => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> Date1 => () => new FieldSetting(EFieldState.Visible) { Display = "Data" };
        protected virtual Func<FieldSetting> Date2 => () => new FieldSetting(EFieldState.Visible) { Display = "Data" };
        protected virtual Func<FieldSetting> Date3 => () => new FieldSetting(EFieldState.Hide) { Display = "Data" };
        /// <summary>Pole dokumentu odnoszące się do nabywcy (sprzedającego)</summary>
        protected virtual Func<FieldSetting> BuyerClient => () => new FieldSetting(EFieldState.Visible) { Display = "Nabywca" };
        /// <summary>Pole dokumentu odnoszące się do odbiorcy (wystawiającego)</summary>
        protected virtual Func<FieldSetting> ReceiverClient => () => new FieldSetting(EFieldState.Visible) { Display = "Odbiorca" };
        protected virtual Func<FieldSetting> StatusId => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> PaymentDate => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> PriceGroupId => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> PaymentFormId => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> RealizationDocumentKindId => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> Description => () => new FieldSetting(EFieldState.Visible);
        /// <summary>
        /// Warehouse fields carry two states at once, for example Magazyn is both visible and
        /// read-only.
        /// </summary>
        protected virtual Func<FieldSetting> WarehouseId => () => new FieldSetting(Array(EFieldState.Visible, EFieldState.Readonly)) { Display = "Magazyn" };
        protected virtual Func<FieldSetting> Warehouse2Id => () => new FieldSetting(Array(EFieldState.Hide, EFieldState.Readonly)) { Display = "Magazyn docelowy" };
        protected virtual Func<FieldSetting> BranchId => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> NetValue => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> VatValue => () => new FieldSetting(EFieldState.Visible);
        protected virtual Func<FieldSetting> GrossValue => () => new FieldSetting(EFieldState.Visible);


        /// <summary>
        /// The virtual reads here pick up the overrides of the concrete kind, so each field is
        /// registered with that kind's factory. A field left out of this list gets no setting from
        /// this class.
        /// </summary>
        protected DocumentFieldStatesHelper(object model, Func<string, string> displayNameProvider = null) : base(model, displayNameProvider)
        {
            Set(nameof(FullNumber), FullNumber);
            Set(nameof(Date1), Date1);
            Set(nameof(Date2), Date2);
            Set(nameof(Date3), Date3);
            Set(nameof(BuyerClient), BuyerClient);
            Set(nameof(ReceiverClient), ReceiverClient);
            Set(nameof(StatusId), StatusId);
            Set(nameof(PaymentDate), PaymentDate);
            Set(nameof(PriceGroupId), PriceGroupId);
            Set(nameof(PaymentFormId), PaymentFormId);
            Set(nameof(RealizationDocumentKindId), RealizationDocumentKindId);
            Set(nameof(Description), Description);
            Set(nameof(WarehouseId), WarehouseId);
            Set(nameof(Warehouse2Id), Warehouse2Id);
            Set(nameof(BranchId), BranchId);
            Set(nameof(NetValue), NetValue);
            Set(nameof(VatValue), VatValue);
            Set(nameof(GrossValue), GrossValue);
        }
        /// <summary>A helper exported for a kind (<see cref="Allaren.Data.Helpers.DocumentFieldStatesHelperExportAttribute"/>), given its model by <see cref="SetModel"/>.</summary>
        protected DocumentFieldStatesHelper() : this(null)
        {
        }

        /// <summary>
        /// Exported helpers are created through the parameterless constructor with a null model, so
        /// their model is assigned here after construction.
        /// </summary>
        protected void SetModel(object model)
        {
            m_model = model;
        }

        /// <summary>
        /// The kind comes from the model's Model.EKindId, and a null model gives the default kind
        /// and is passed on to the overload's null check.
        /// </summary>
        public static DocumentFieldStatesHelper GetHelperForKind(DocumentGeneralVM model) => GetHelperForKind(model, model?.Model.EKindId ?? default);

        /// <summary>The field states of a document of the kind, for the document view <paramref name="model"/> (either half's): the Allaren
        /// half's views take the helper exported for the kind where there is one.</summary>
        public static DocumentFieldStatesHelper GetHelperForKind(object model, EDocumentKind kind)
        {
            ELMEVEX.Utils.Guard.ArgumentNotNull(model, nameof(model));
            // DocumentGeneralVM models always use the built-in helpers. Other models first look up
            // exports under the contract name built from the kind, and the first export found is
            // taken.
            var export = model is DocumentGeneralVM ? null : Allaren.AppComponentsManager.ExportManager
                .GetExports<DocumentFieldStatesHelper>(Allaren.Data.Helpers.DocumentFieldStatesHelperExportAttribute.ContractNameOf(kind)).FirstOrDefault();
            if (export != null)
            {
                // Passing true lets Activator use the protected parameterless constructor, and the
                // model is then attached through SetModel.
                var helper = (DocumentFieldStatesHelper)Activator.CreateInstance(export.Definition.PartType, true);
                helper.SetModel(model);
                return helper;
            }

            // Without an export the kind selects the built-in subclass, for example
            // EDocumentKind.Invoice gives InvoiceFieldStatesHelper. Kinds not listed get the base
            // defaults.
            switch (kind)
            {
                case EDocumentKind.Draft:
                    return new DraftFieldStatesHelper(model);
                case EDocumentKind.Offer:
                    return new OfferFieldStatesHelper(model);
                case EDocumentKind.Order:
                    return new OrderFieldStatesHelper(model);
                case EDocumentKind.Invoice:
                    return new InvoiceFieldStatesHelper(model);
                case EDocumentKind.ExternalReception:
                    return new ExternalReceiptionStatesHelper(model);
                case EDocumentKind.InternalReception:
                    return new InternalReceptionStatesHelper(model);
                case EDocumentKind.ExternalIssue:
                    return new ExternalIssueStatesHelper(model);
                case EDocumentKind.InternalIssue:
                    return new InternalIssueStatesHelper(model);
                case EDocumentKind.OwnOrder:
                    return new OwnOrderStatesHelper(model);
                case EDocumentKind.ProformaInvoice:
                    return new ProformaInvoiceStatesHelper(model);
                case EDocumentKind.NotificationOfReception:
                    return new NotificationOfReceptionStatesHelper(model);
                case EDocumentKind.NotificationOfIssue:
                    return new NotificationOfIssueStatesHelper(model);
                case EDocumentKind.InterWarehouseShift:
                    return new InterWarehouseShiftStatesHelper(model);
                case EDocumentKind.InternalOrderMinus:
                    return new InternalOrderMinusStatesHelper(model);
                case EDocumentKind.Receipt:
                    return new ReceiptStatesHelper(model);
                case EDocumentKind.Cost:
                    return new CostStatesHelper(model);
                default:
                    return new DocumentFieldStatesHelper(model);
            }
        }
        /// <summary>
        /// Only packs several states into one array for the FieldSetting constructor, as in
        /// Array(EFieldState.Visible, EFieldState.Readonly).
        /// </summary>
        protected EFieldState[] Array(params EFieldState[] states)
        {
            return states;
        }
    }
}
