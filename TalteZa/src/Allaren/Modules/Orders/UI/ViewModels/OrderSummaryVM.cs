/*
 * Shows read-only order counters: total records, in realization, executed and canceled, all taken
 * from an OrderSummaryModel given at construction. The constructor passes the model to
 * AllarenGuard.ArgumentNotNull before storing it. ToString gives a translated summary title.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.ComponentModel;
using Allaren.Modules.Orders.Data.Models;
using Allaren.Utils;

namespace Allaren.Modules.Orders.UI.ViewModels
{
    public class OrderSummaryVM : TreeRelationModel
    {
        #region Fields

        private readonly OrderSummaryModel m_model;

        #endregion
        #region Properties

        [UILayout(0)]
        [DisplayName("Liczba rekordów")]
        public int RecordCount
        {
            get { return m_model.RecordCount; }
        }

        [UILayout(1)]
        [DisplayName("W realizacji")]
        public int InRealization
        {
            get { return m_model.InRealizationCount; }
        }

        [UILayout(2)]
        [DisplayName("Wykonane")]
        public int Executed
        {
            get { return m_model.ExecutedCount; }
        }

        [UILayout(3)]
        [DisplayName("Anulowane")]
        public int Canceled
        {
            get { return m_model.CanceledCount; }
        }

        #endregion

        #region Construct

        public OrderSummaryVM(OrderSummaryModel model)
        {
            AllarenGuard.ArgumentNotNull(model, nameof(model));
            m_model = model;
        }

        #endregion

        public override string ToString()
        {
            return NetTranslationsHelper._TX("Podsumowanie");
        }
    }
}
