/*
 * Edits the additional infix used in document numbering and the next invoice and receipt numbers.
 * The constructor reads the saved infix from SettingsManager. It then looks up the stored
 * DocumentNumber row for each kind, keyed by a pattern built from the kind and the resolved infix,
 * and falls back to 1 when no row exists. Generate repeats that lookup with the infix as currently
 * edited. Save stores the infix in settings and, in one transaction, inserts or updates a row for
 * each kind whose entered number is above 1.
 */
using TalteZa.Data;
using TalteZa.Modules.Documents.Logic;
using TalteZa.Data.Settings;
using Allaren.UI.ViewModels;
using ELMEVEX.Data.DB.Entity;
using ELMEVEX.Data.DB.Utils;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIController]
    [UINavigationMenu(new[] { "Save" })]
    [UIDisplay(typeof(TalteZa.Resources.Names))]
    public class DocumentNumberGenerationVM : VendoBaseVM
    {
        private string _documentsAdditionalInfix;
        private int _documentsNumerationNextInvoiceNumber;
        private int _documentsNumerationNextReceiptNumber;

        [UILayout(0)]
        [UIRelatedCommands("Generate")]
        public string DocumentsAdditionalInfix
        {
            get { return _documentsAdditionalInfix; }
            set { SetValue(nameof(DocumentsAdditionalInfix), ref _documentsAdditionalInfix, value); }
        }

        [UILayout(1)]
        [UIDescription(DescriptionProperty = nameof(DocumentsNumerationNextInvoiceNumberDescription))]
        public int DocumentsNumerationNextInvoiceNumber
        {
            get { return _documentsNumerationNextInvoiceNumber; }
            set { SetValue(nameof(DocumentsNumerationNextInvoiceNumber), ref _documentsNumerationNextInvoiceNumber, value); }
        }

        [UIBrowsable(false)]
        public string DocumentsNumerationNextInvoiceNumberDescription { get; set; }

        [UILayout(2)]
        public int DocumentsNumerationNextReceiptNumber
        {
            get { return _documentsNumerationNextReceiptNumber; }
            set { SetValue(nameof(DocumentsNumerationNextReceiptNumber), ref _documentsNumerationNextReceiptNumber, value); }
        }

        [UIBrowsable(false)]
        public string DocumentsNumerationNextReceiptNumberDescription { get; set; }

        public DocumentNumberGenerationVM()
        {
            // The infix must be assigned before the lookups below, because GetNumberByPattern
            // builds its key from DocumentsAdditionalInfix; backing fields are set directly, so no
            // change notification goes out during construction.
            _documentsAdditionalInfix = SettingsManager.DocumentsNumerationAdditionalInfix;
            _documentsNumerationNextInvoiceNumber = GetNumberByPattern(EDocumentKind.Invoice) ?? 1;
            _documentsNumerationNextReceiptNumber = GetNumberByPattern(EDocumentKind.Receipt) ?? 1;
        }

        // Returns null when no DocumentNumber row exists for the pattern of this kind and the
        // current infix; every caller turns that null into 1.
        private int? GetNumberByPattern(EDocumentKind kind)
        {
            var documentPattern = DbManager.GetByKey<DocumentNumber>(DocumentHelper.GenerateNumberPattern(kind,
                DocumentHelper.ResolveInfix(DocumentsAdditionalInfix)));
            return documentPattern?.NextNumber;
        }

        [UIAction(Behavior = UIActionBehavior.Modify | UIActionBehavior.Close)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
        public void Save(DocumentNumberGenerationVM vm)
        {
            // The infix is stored in settings first, apart from the database transaction opened
            // below.
            SettingsManager.DocumentsNumerationAdditionalInfix = DocumentsAdditionalInfix;
            using (var link = DbManager.CreateLink())
            {
                using (var trans = link.Begin())
                {
                    // A value of 1 or less writes nothing, so any existing row for this pattern
                    // keeps its numbers; for example, entering 1 where the row holds NextNumber 40
                    // leaves it at 40.
                    if (DocumentsNumerationNextInvoiceNumber > 1)
                    {
                        // FirstNumber and NextNumber both take the entered value, so entering 25
                        // stores 25 in both fields of the invoice row keyed by the current
                        // pattern.
                        var number = new DocumentNumber()
                        {
                            Pattern = DocumentHelper.GenerateNumberPattern(EDocumentKind.Invoice, DocumentHelper.ResolveInfix(DocumentsAdditionalInfix)),
                            FirstNumber = DocumentsNumerationNextInvoiceNumber,
                            NextNumber = DocumentsNumerationNextInvoiceNumber
                        };
                        EntityTable.Update(link, new[] { number }, DbTableChangerExecuteMode.InsertOrUpdate);
                    }
                    if (DocumentsNumerationNextReceiptNumber > 1)
                    {
                        var number = new DocumentNumber()
                        {
                            Pattern = DocumentHelper.GenerateNumberPattern(EDocumentKind.Receipt, DocumentHelper.ResolveInfix(DocumentsAdditionalInfix)),
                            FirstNumber = DocumentsNumerationNextReceiptNumber,
                            NextNumber = DocumentsNumerationNextReceiptNumber
                        };
                        EntityTable.Update(link, new[] { number }, DbTableChangerExecuteMode.InsertOrUpdate);
                    }
                    // The invoice and receipt upserts share this single transaction and are
                    // committed together.
                    trans.Commit();
                }
            }
        }

        [UIBrowsable(false)]
        [UIIcon(typeof(AppIcons), nameof(AppIcons.Calculator))]
        public void Generate()
        {
            // These are set through the properties rather than the fields, so change notifications
            // refresh the view; the lookup uses the edited infix, not the one saved in settings.
            DocumentsNumerationNextInvoiceNumber = GetNumberByPattern(EDocumentKind.Invoice) ?? 1;
            DocumentsNumerationNextReceiptNumber = GetNumberByPattern(EDocumentKind.Receipt) ?? 1;
        }

        public override string ToString() => "Ustawienia dokumentów";
    }
}
