using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Data.Entities.Core;
using Allaren.Framework;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// The view model of one record (an entity) whose pages are its properties marked with <see cref="RecordPageAttribute"/>.
    /// </summary>
    public class RecordVM<T> : VendoBaseVM, IInitializeAsyncWithInitialParameters, IEntityViewModel<T>
        where T : class, ILogicEntity, new()
    {
        private IList<object> _pages;

        public T Model { get; private set; }

        /// <summary>The record's pages, its properties marked with <see cref="RecordPageAttribute"/> in their order, shown as tabs;
        /// a page's view is made when the page is first shown (its XCanRead property, where it stands, says whether it is shown).</summary>
        [UILayout, UITabs, UILabel(Show = false)]
        public IList<object> Pages => _pages ??= GetType().GetProperties()
            .Select(p => (p, page: p.GetCustomAttribute<RecordPageAttribute>()))
            .Where(x => x.page != null)
            .OrderBy(x => x.page.Order)
            .Select(x => (object)CreatePageInfo(x.p, x.page))
            .ToList();

        private RecordPageInfoVM<T> CreatePageInfo(PropertyInfo property, RecordPageAttribute attribute)
        {
            var canRead = GetType().GetProperty(property.Name + "CanRead", typeof(bool));
            RecordPageInfoVM<T> info = null;
            info = new RecordPageInfoVM<T>(property.Name, async () =>
            {
                var page = property.GetValue(this);
                if (page is IRecordPageWithOwnerEntity<T> recordPage)
                    recordPage.SetRecordPageInfo(info);
                return page is IRecordPage provider ? await provider.ViewProvider() : page;
            }, canRead == null ? null : () => (bool)canRead.GetValue(this))
            {
                Owner = this,
                Display = property.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? property.Name,
                Group = attribute.Group,
                LoadOnStart = attribute.LoadOnStart
            };
            return info;
        }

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
