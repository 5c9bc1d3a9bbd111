/*
 * Read-only summary of orders: it shows the record count and the in-realization, executed and
 * cancelled counts of a summary model, in that layout order.
 */
using ELMEVEX.ComponentModel;
using ELMEVEX.UI.Attributes;
using ELMEVEX.Utils;
using TalteZa.Models.Orders;
using TalteZa.Resources;

namespace TalteZa.Modules.Orders.ViewModels
{
    [UIDisplay(typeof(Names))]
    public class OrderSummaryVM : TreeRelationModel
    {
        private readonly OrderSummaryModel m_model;

        [UILayout(0)]
        public int RecordCount => m_model.RecordCount;
        [UILayout(1)]
        public int InRealization => m_model.InRealizationCount;
        [UILayout(2)]
        public int Executed => m_model.ExecutedCount;
        [UILayout(3)]
        public int Canceled => m_model.CanceledCount;

        public OrderSummaryVM(OrderSummaryModel model)
        {
            // A null model is rejected here, so the getters never dereference null.
            Guard.ArgumentNotNull(model, nameof(model));
            m_model = model;
        }
        public override string ToString() => Names.Summary;
    }
}
