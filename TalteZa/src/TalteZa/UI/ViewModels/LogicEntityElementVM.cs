using TalteZa.Entities;
using TalteZa.Resources;

namespace TalteZa.UI.ViewModels
{
    public class LogicEntityElementVM<T> : TalteZaVM where T : class, ILogicEntity
    {
        private System.Func<T> _modelProvider;

        internal new virtual T Model => _modelProvider?.Invoke() ?? (Parent as LogicEntityElementVM<T>)?.Model ?? (Parent as Allaren.UI.ViewModels.EntityVM<T>)?.Model
            ?? (Parent as Allaren.Framework.IEntityViewModel<T>)?.Model; // a page of a record card (RecordVM)
        internal MobileRecord MobileRecord => (Parent as LogicEntityElementVM<T>)?.MobileRecord ?? (Parent as LogicEntityVM<T>)?.MobileRecord;

        internal bool IsRecordBlocked => (Parent as LogicEntityElementVM<T>)?.IsRecordBlocked ?? (Parent as LogicEntityVM<T>)?.IsRecordBlocked ?? false;

        /// <summary>Shows the model's values again (as <see cref="LogicEntityVM{T}.RefreshView"/>).</summary>
        public void RefreshView() => CallPropertyChanged("");

        /// <summary>The model, given by the view model that creates this one (VendoAsyncClassFactory); without it, the parent's model.</summary>
        public virtual System.Threading.Tasks.Task SetInitializationParameters(System.Func<T> modelProvider)
        {
            _modelProvider = modelProvider;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
