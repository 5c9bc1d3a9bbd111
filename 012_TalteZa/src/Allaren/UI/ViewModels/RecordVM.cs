using System.Threading.Tasks;
using Allaren.Framework;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of one record (an entity) whose pages are its properties marked with <see cref="RecordPageAttribute"/>.
    /// </summary>
    public partial class RecordVM<T> : VendoBaseVM, IInitializeAsyncWithInitialParameters, IEntityViewModel<T>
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

        /// <summary>A page (or section) of the record was created: it becomes a child of the record's view model.</summary>
        internal void OnPageCreatedInternal(object view)
        {
            SetChild(view as ELMEVEX.ComponentModel.TreeRelationObject);
            OnPageCreated(view);
        }

        protected virtual void OnPageCreated(object view)
        {
        }

        /// <summary>Whether the record waits offline for the server (a change sent from the device not yet taken): it is not to be edited.</summary>
        public bool IsRecordBlocked => !TalteZa.AppContext.IsOnline && Model is ILogicEntity { Id: int id } entity
            && (TalteZa.Data.UnitOfWork.Instance.MobileRecordRepository.Get(id, (int)entity.GetDataType())?.IsRequestRegistered ?? false);

        /// <summary>Reads the record again from its repository (after its pages changed it) and shows it.</summary>
        public async Task RefreshModel()
        {
            if (Model is ILogicEntity { Id: int id })
                Model = (T)await Task.Run(() => TalteZa.Data.UnitOfWork.Instance.GetRepositoryByEntity(typeof(T)).Get(id));
            CallPropertyChanged("");
        }

        /// <summary>Whether saving the record writes its model (false: the record's pages saved it themselves).</summary>
        protected virtual Task<bool> ShouldUpsertModel() => Task.FromResult(true);

        /// <summary>Writes the record (when <see cref="ShouldUpsertModel"/>) through its repository, marked as changed by the user.</summary>
        public async Task SaveCore()
        {
            if (await ShouldUpsertModel())
            {
                (Model as ILogicEntity)?.SetUserChanged(true);
                await Task.Run(() => TalteZa.Data.UnitOfWork.Instance.GetRepositoryByEntity<T>().Upsert(Model));
            }
            UpdateSavedVersion();
        }
    }
}
