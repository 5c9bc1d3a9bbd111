/*
 * A base controller for editing an entity view model, with Ok and Apply in its navigation menu.
 * Both action methods are empty; their behavior flags carry the action. The IDynamicController
 * entry points cast the untyped model to TViewModel and forward it to the virtual hooks. The
 * default OnAccept saves through SaveCore and then posts an information message.
 */
using ELMEVEX.Data;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using TalteZa.Entities;
using TalteZa.Logic;
using TalteZa.Resources;
using TalteZa.UI.ViewModels;
using Allaren.UI;

namespace TalteZa.UI.Controllers
{
    [UINavigationMenu(new[] { "Ok", "Apply" })]
	public abstract class EntityEditableController<TViewModel, TEntity> : EntityController<TViewModel, TEntity>, IDynamicController where TViewModel: LogicEntityVM<TEntity> where TEntity: class, ILogicEntity
	{
        [UIAction(Behavior = UIActionBehavior.AsOkDialog | UIActionBehavior.ShowAsButton), UIIcon(typeof(AppIcons), nameof(Names.Ok))]
        public void Ok(TViewModel vm)
        {
		}

        [UIAction(Behavior = UIActionBehavior.AsApply), UIIcon(typeof(AppIcons), nameof(Names.Save))]
        public void Apply(TViewModel vm)
        {
        }

        protected void Save(TViewModel vm)
        {
			SaveCore(vm);
            UIManager.Post(null, () => UIManager.ShowMessage(this, DataStateType.Information, "Zapisano"));
		}
        
        protected virtual void OnAccept(TViewModel vm)
        {
			Save(vm);
		}

        protected virtual void OnClosing(TViewModel vm)
        {
        }

		void IDynamicController.OnAccept(object model)
		{
			// A model of another type throws InvalidCastException here.
			OnAccept((TViewModel)model);
		}

        void IDynamicController.OnClosing(object model)
        {
            OnClosing((TViewModel)model);
        }
    }
}
