/*
 * Read-only summary node showing record counts of events in total and per realization state, taken
 * from an EventSummaryModel.
 */
using ELMEVEX.ComponentModel;
using TalteZa.Models.CRM;
using ELMEVEX.UI.Attributes;
using TalteZa.Resources;
using ELMEVEX.Utils;

namespace TalteZa.Modules.CRM.Events.ViewModels
{
    [UIDisplay(typeof(Names))]
    public class EventSummaryVM : TreeRelationModel
    {
        readonly EventSummaryModel m_document;

        [UILayout(0)]
        public int RecordCount => m_document.RecordCount;

        [UILayout(1)]
        public int InRealization => m_document.InRealizationCount;

        [UILayout(2)]
        public int Executed => m_document.ExecutedCount;

        [UILayout(3)]
        public int Canceled => m_document.CanceledCount;

        public EventSummaryVM(EventSummaryModel document)
        {
            // A null model is rejected here, so the count getters never need a null check.
            Guard.ArgumentNotNull(document, nameof(document));
            m_document = document;
        }

        public override string ToString()
        {
            return Names.Summary;
        }
    }
}
