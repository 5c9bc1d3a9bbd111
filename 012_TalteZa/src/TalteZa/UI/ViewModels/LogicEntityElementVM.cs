using TalteZa.Entities;
using TalteZa.Resources;

namespace TalteZa.UI.ViewModels
{
    public class LogicEntityElementVM<T> : TalteZaVM where T : class, ILogicEntity
    {
        private System.Func<T> m_modelProvider;

        internal new virtual T Model => m_modelProvider?.Invoke() ?? (Parent as LogicEntityElementVM<T>)?.Model ?? (Parent as Allaren.UI.ViewModels.EntityVM<T>)?.Model;

        /// <summary>For the elements that VendoAsyncClassFactory creates before they are set as children: the record comes from <paramref name="modelProvider"/>.</summary>
        public System.Threading.Tasks.Task SetInitializationParameters(System.Func<T> modelProvider)
        {
            m_modelProvider = modelProvider;
            return System.Threading.Tasks.Task.CompletedTask;
        }
        internal MobileRecord MobileRecord => (Parent as LogicEntityElementVM<T>)?.MobileRecord ?? (Parent as LogicEntityVM<T>)?.MobileRecord;

        internal bool IsRecordBlocked => (Parent as LogicEntityElementVM<T>)?.IsRecordBlocked ?? (Parent as LogicEntityVM<T>)?.IsRecordBlocked ?? false;
    }
}
