/*
 * Settings screen for document numbering: an additional infix and the next invoice and receipt
 * numbers. InitializeAsync loads the infix from settings before anything else, because each number
 * is read from the DocumentNumber record whose key is a pattern built from the document kind and
 * that infix. When no record exists, the number shows as 1. Generate re-reads both numbers for the
 * infix currently being edited. Save stores the infix, then writes both numbering records inside
 * one database transaction.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Zalledor;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Framework;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Logic;
using Allaren.UI.ViewModels;
using TalteZa.Data;
using FenraNix.UI.Annotations;


namespace Allaren.Modules.Documents.UI.ViewModels
{
[UIController]
public class DocumentNumberGenerationVM : VendoBaseVM, IInitializeAsync
{
    /// <summary>
    /// InitializeAsync writes these backing fields directly, bypassing SetValue, so loading raises
    /// no change notifications.
    /// </summary>
    private string _documentsAdditionalInfix;
    private int _documentsNumerationNextInvoiceNumber;
    private int _documentsNumerationNextReceiptNumber;

    [UILayout(0)]
    [DisplayName("Dodatkowy infix numeracji")]
    public string DocumentsAdditionalInfix
    {
        get => _documentsAdditionalInfix;
        set => SetValue(nameof(DocumentsAdditionalInfix), ref _documentsAdditionalInfix, value);
    }

    [UILayout(1)]
    [UIDescription(DescriptionProperty = nameof(DocumentsNumerationNextInvoiceNumberDescription))]
    [DisplayName("Najbliższy numer FV")]
    public int DocumentsNumerationNextInvoiceNumber
    {
        get => _documentsNumerationNextInvoiceNumber;
        set => SetValue(nameof(DocumentsNumerationNextInvoiceNumber), ref _documentsNumerationNextInvoiceNumber, value);
    }

    [UIBrowsable(false)] public string DocumentsNumerationNextInvoiceNumberDescription { get; set; }

    [UILayout(2)]
    [DisplayName("Najbliżsy numer PR")]
    public int DocumentsNumerationNextReceiptNumber
    {
        get => _documentsNumerationNextReceiptNumber;
        set => SetValue<int>(nameof(DocumentsNumerationNextReceiptNumber), ref _documentsNumerationNextReceiptNumber, value);
    }

    [UIBrowsable(false)] public string DocumentsNumerationNextReceiptNumberDescription { get; set; }


    #region Constructor / Initialization

    /// <summary>
    /// With error set to true, any direct call to this constructor fails to compile. Instances come
    /// from the async factory, which then runs InitializeAsync.
    /// </summary>
    [Obsolete("Initalize using VendoAsyncClassFactory", true)]
    public DocumentNumberGenerationVM()
    {
        
    }

    public async Task InitializeAsync()
    {
        _documentsAdditionalInfix = await VendoSettingsManager.GetDocumentsNumerationAdditionalInfix();

        // This must follow the infix load, because GetNumberByPattern builds the pattern from
        // DocumentsAdditionalInfix. The "?? 1" covers a pattern that has no stored record.
        _documentsNumerationNextInvoiceNumber = GetNumberByPattern(EDocumentKind.Invoice) ?? 1;
        _documentsNumerationNextReceiptNumber = GetNumberByPattern(EDocumentKind.Receipt) ?? 1;
    }

    #endregion
    #region Commands

    [DisplayName("Zapisz")]
    [UIIcon(typeof(AppIcons), nameof(AppIcons.Ok))]
    public async Task Save(DocumentNumberGenerationVM vm)
    {
        // The infix setting is saved before the transaction opens, so it is not part of that
        // transaction.
        await VendoSettingsManager.SetDocumentsNumerationAdditionalInfix(DocumentsAdditionalInfix);

        using (var link = DbManager.CreateLink())
        using (var tran = link.Begin())
        {
            // Only a value above 1 is written, so the default 1 leaves the store untouched.
            // Entering 57 upserts the invoice pattern's record with FirstNumber and NextNumber
            // both set to 57.
            if (DocumentsNumerationNextInvoiceNumber > 1)
            {
                var numeration = new DocumentNumber
                {
                    Pattern = DocumentHelper.GenerateNumberPattern(EDocumentKind.Invoice, DocumentHelper.ResolveInfix(DocumentsAdditionalInfix)),
                    FirstNumber = DocumentsNumerationNextInvoiceNumber,
                    NextNumber = DocumentsNumerationNextInvoiceNumber,
                };

                link.Upsert(new[] { numeration });
            }

            if (DocumentsNumerationNextReceiptNumber > 1)
            {
                var numeration = new DocumentNumber
                {
                    Pattern = DocumentHelper.GenerateNumberPattern(EDocumentKind.Receipt, DocumentHelper.ResolveInfix(DocumentsAdditionalInfix)),
                    FirstNumber = DocumentsNumerationNextReceiptNumber,
                    NextNumber = DocumentsNumerationNextReceiptNumber,
                };

                link.Upsert(new[] { numeration });
            }

            // Both upserts become durable only on this commit.
            tran.Commit();
        }
    }

    [UICommand(nameof(DocumentsAdditionalInfix), UICommandSection.Inline, 103)]
    [UIIcon(typeof(AppIcons), nameof(AppIcons.Calculator))]
    public void Generate()
    {
        DocumentsNumerationNextInvoiceNumber = GetNumberByPattern(EDocumentKind.Invoice) ?? 1;
        DocumentsNumerationNextReceiptNumber = GetNumberByPattern(EDocumentKind.Receipt) ?? 1;
    }

    #endregion
    #region Object Type Helpers

    public override string ToString()
    {
        return _TX("Ustawienia dokumentów");
    }

    #endregion
    #region Private methods

    /// <summary>
    /// The generated pattern string is the DocumentNumber key. The method returns that record's
    /// NextNumber, or null when no record has that key.
    /// </summary>
    private int? GetNumberByPattern(EDocumentKind kind)
    {
        var numeration = DocumentHelper.GenerateNumberPattern(kind, DocumentHelper.ResolveInfix(DocumentsAdditionalInfix));
        return DbManager.GetByKey<DocumentNumber>(numeration)?.NextNumber;
    }


    #endregion
}
}
