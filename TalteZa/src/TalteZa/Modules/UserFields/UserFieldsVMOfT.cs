/*
 * Binds a model's UserFields property to the base UserFieldsVM through a getter and a setter
 * lambda, passing the model's data type and the prepared options.
 */
using TalteZa.Entities;
using TalteZa.Entities.Core;
using TalteZa.UI.ViewModels;

namespace TalteZa.Modules.UserFields
{
    public class UserFieldsVM<TViewModel, TModel> : UserFieldsVM where TViewModel : LogicEntityElementVM<TModel> where TModel : class, ILogicEntity, ILogicEntityWithUserFields
    {
        public UserFieldsVM(TModel model, UserFieldsOptions options = null) : base(
            () => model.UserFields,
            v => model.UserFields = v,
            model.GetDataType(),
            PrepareDefaultOptions (options, model))
        {
        }
        public UserFieldsVM(TViewModel vm, UserFieldsOptions options = null) : this(vm.Model, options)
        {
        }

        private static UserFieldsOptions PrepareDefaultOptions(UserFieldsOptions options, TModel model)
        {
            if (options == null)
                options = new UserFieldsOptions();
            // A CustomKind set by the caller wins; only a missing one is filled from the model's
            // kind.
            if (!options.CustomKind.HasValue)
                options.CustomKind = model.GetKind();
            // EditMode is always forced to Selected, overriding the caller's value. The caller's
            // options object is changed in place.
            options.EditMode = UserFieldsEditMode.Selected;
            return options;
        }
    }
}
