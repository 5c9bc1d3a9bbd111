/*
 * Exposes a document summary model as a read-only set of display properties: record count, net
 * value and gross value, in layout order. The two hidden properties give a fixed currency code and
 * two decimal places to the numeric fields.
 */
using System.ComponentModel;
using FenraNix.Utils;
using FenraNix.UI.Annotations;
using Allaren.Utils;
using Allaren.UI.ViewModels;
using Allaren.ComponentModel;
using Allaren.Modules.Documents.Data.Models;

namespace Allaren.Modules.Documents.UI.ViewModels
{
    public class DocumentSummaryVM : TreeRelationModel
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor and never null after it; every displayed value reads through
        /// it, so model changes show on the next read.
        /// </summary>
        private readonly DocumentSummaryModel m_document;

        #endregion

        #region Properties

        [UILayout(0)]
        [DisplayName("Liczba rekordów")]
        public int RecordCount => m_document.RecordCount;

        [UILayout(1)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [DisplayName("Wartość netto")]
        public decimal NetValue => m_document.NetValue;

        [UILayout(2)]
        [UINumeric(UnitProperty = nameof(CurrencyCode), DecimalPlacesProperty = nameof(CurrencyDecimalPlaces))]
        [DisplayName("Wartość brutto")]
        public decimal GrossValue => m_document.GrossValue;

        /// <summary>
        /// Hidden helpers that the numeric attributes above name as their unit and precision
        /// sources; both are fixed whatever the model holds.
        /// </summary>
        [UIBrowsable(false)]
        public string CurrencyCode => "PLN";
        [UIBrowsable(false)]
        public int CurrencyDecimalPlaces => 2;

        #endregion

        #region Constructors

        public DocumentSummaryVM(DocumentSummaryModel document)
        {
            AllarenGuard.ArgumentNotNull(document, nameof(document));
            m_document = document;
        }

        #endregion

        #region Methods

        public override string ToString()
        {
            return _TX("Podsumowanie");
        }

        #endregion
    }
}
