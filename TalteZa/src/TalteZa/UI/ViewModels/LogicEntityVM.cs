/*
 * Card view model for a logic entity. It builds an address from the model's data type and id and,
 * when offline, loads the MobileRecord whose registered request marks the record as blocked.
 * Refresh swaps in a new model, re-announces every property and reloads that record. RefreshModel
 * and RefreshOfflineModel first fetch the entity by id from the online or offline unit of work.
 */
using System;
using ELMEVEX.UI.Attributes;
using TalteZa.Data;
using TalteZa.Data.Repositories;
using TalteZa.Entities;
using TalteZa.Resources;
using Allaren.UI.ViewModels;

namespace TalteZa.UI.ViewModels
{
    [UIDisplay(typeof(Names))]
    public class LogicEntityVM<T> : EntityVM<T>, IViewWithAddress, Allaren.Framework.IEntityViewModel<T>
                      where T : class, ILogicEntity
    {
        #region Properties

        [UIBrowsable(false)]
        public virtual string Address
        {
            get
            {
                // An unsaved model has no id and so has no address.
                if (!Model.Id.HasValue)
                    return null;

                return "vendo://tid/"
                        + (int)Model.GetDataType() + ":"
                        + Model.Id;
            }
        }

        [UIBrowsable(false)]
        public MobileRecord MobileRecord { get; private set; }

        [UIBrowsable(false)]
        public bool IsRecordBlocked
        {
            // A null MobileRecord (online, unsaved, or no row found) counts as not blocked.
            get { return MobileRecord?.IsRequestRegistered ?? false; }
        }

        #endregion

        #region Ctor

        public LogicEntityVM(T model)
            : base(model)
        {
            RefreshRecordModelIfNeeded();
        }

        /// <summary>For the view models that VendoAsyncClassFactory.CreateEntityVM creates: the model comes with <see cref="SetInitializationParameters"/>.</summary>
        protected LogicEntityVM()
            : base(null)
        {
        }

        /// <summary>
        /// With the parameterless constructor, this must run before anything reads Model, because
        /// Address and the refresh methods dereference it.
        /// </summary>
        public virtual System.Threading.Tasks.Task SetInitializationParameters(T model)
        {
            Model = model;
            RefreshRecordModelIfNeeded();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        #endregion

        #region Methods

        [UIBrowsable(false)]
        public void Refresh(T entity)
        {
            // The model is set first so that RefreshView's empty-name notification shows the new
            // values. Subclass RefreshInner runs next, then the record reload for the new id.
            Model = entity;
            RefreshView();
            RefreshInner(entity);
            RefreshRecordModelIfNeeded();
        }

        [UIBrowsable(false)]
        public void RefreshRecordModelIfNeeded()
        {
            // The record is only loaded offline; online, the previous MobileRecord is kept
            // unchanged.
            if (AppContext.IsOnline == false && Model.Id.HasValue)
                MobileRecord = UnitOfWork.Instance.MobileRecordRepository.Get(Model.Id.Value, (int)Model.GetDataType());
        }

        [UIBrowsable(false)]
        public void RefreshModel()
        {
            if (!Model.Id.HasValue)
                return;

            var model = UnitOfWork.Instance.GetRepositoryByEntity<T>().Get(Model.Id);
            Refresh(model);
        }

        [UIBrowsable(false)]
        public void RefreshOfflineModel()
        {
            if (!Model.Id.HasValue)
                return;

            var model = UnitOfWork.s_offline.GetRepositoryByEntity<T>().Get(Model.Id);
            Refresh(model);
        }
        
        [UIBrowsable(false)]
        public void RefreshView()
        {
            CallPropertyChanged("");
        }

        protected virtual void RefreshInner(T entity) { }

        /// <summary>The card's checks and those of its parts (the element view models that hold its fields, e.g. General),
        /// each under its member's name: the window validates the card alone.</summary>
        public override void Validate(IModelStateBuilder stateBuilder)
        {
            base.Validate(stateBuilder);
            // Only non-indexed public properties whose type is LogicEntityElementVM<T> or derived
            // from it, and whose value is non-null, are validated, each inside a section named
            // after the property.
            foreach (var part in GetType().GetProperties())
                if (typeof(LogicEntityElementVM<T>).IsAssignableFrom(part.PropertyType) && part.GetIndexParameters().Length == 0 && part.GetValue(this) is { } value)
                {
                    using (stateBuilder.BeginMemberSection(part.Name))
                        FenraNix.UI.Components.DataStateValidator.ValidateObject(stateBuilder, value);
                }
        }
        #endregion
    }
}
