/*
 * Wraps an events summary model for a tree, showing four read-only counts (records, in
 * realisation, executed, cancelled) in layout order 0 to 3, each read straight from the model on
 * access.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Vendo.ComponentModel;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels
{
    public class EventSummaryVM : TreeRelationModel
    {
        private readonly EventSummaryModel m_document;

        [UILayout(0), DisplayName("Liczba rekordów")]
        public int RecordCount => m_document.RecordCount;

        [UILayout(1), DisplayName("W realizacji")]
        public int InRealization => m_document.InRealizationCount;

        [UILayout(2), DisplayName("Wykonane")]
        public int Executed => m_document.ExecutedCount;

        [UILayout(3), DisplayName("Anulowane")]
        public int Canceled => m_document.CanceledCount;



        public EventSummaryVM(EventSummaryModel document)
        {
            // The model is required, as every count reads it with no null check.
            VendoGuard.ArgumentNotNull(document);
            m_document = document;
        }

        /// <remarks>NetTranslations:ToString</remarks>
        public override string ToString() => "Podsumowanie";
    }
}
