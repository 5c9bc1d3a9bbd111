using System.Threading.Tasks;
using Allaren.Framework;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of one record (an entity) whose pages are its properties marked with <see cref="RecordPageAttribute"/>.
    /// </summary>
    public class RecordVM<T> : VendoBaseVM, IInitializeAsyncWithInitialParameters, IEntityViewModel<T>
        where T : class
    {
        public T Model { get; private set; }

        public bool ParametersInitializationDone { get; protected set; }

        protected virtual RecordVMMode ViewMode => RecordVMMode.Dialog;

        public virtual Task SetInitializationParameters(T model)
        {
            Model = model;
            ParametersInitializationDone = true;
            return Task.CompletedTask;
        }

        protected void SetChild(ELMEVEX.ComponentModel.TreeRelationObject child)
        {
            if (child != null)
                child.Parent = this;
        }
    }
}
