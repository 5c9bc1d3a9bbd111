/*
 * Exposes a document summary model read-only for display: record count and net and gross values,
 * with labels resolved from the Names resources. The currency shown is always PLN with two decimal
 * places, whatever currency the document uses.
 */
using TalteZa.Models.Documents;
using TalteZa.Resources;
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;

namespace TalteZa.Modules.Documents.ViewModels
{
    [UIDisplay(resourceType: typeof(Names))]
    public class DocumentSummaryVM : TreeRelationModel
    {
        private readonly DocumentSummaryModel m_document;

        [UILayout(0)]
        public int RecordCount => m_document.RecordCount;

        [UILayout(1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal NetValue => m_document.NetValue;

        [UILayout(2)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        public decimal GrossValue => m_document.GrossValue;

        [UIBrowsable(false)]
        public string CurrencyCode => "PLN";

        [UIBrowsable(false)]
        public int CurrencyDecimalPlaces => 2;

        /// <summary>
        /// The model is required and kept for the view model's lifetime; each property reads it
        /// directly, so changes in the model show on the next read.
        /// </summary>
        public DocumentSummaryVM(DocumentSummaryModel document)
        {
            Guard.ArgumentNotNull(document, nameof(document));

            m_document = document;
        }

        public override string ToString()
        {
            return Names.Summary;
        }
    }
}
