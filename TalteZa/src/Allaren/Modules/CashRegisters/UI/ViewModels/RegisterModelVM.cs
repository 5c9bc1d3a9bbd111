/*
 * Wraps a RegisterModel as a one-column list row. Id comes from the model, and both DisplayName
 * and the Nazwa column show the model's DisplayName through Name.
 */
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.CashRegisters.UI.ViewModels
{
    public class RegisterModelVM : ListItemVM
    {
        public RegisterModel Model { get; }

        public override int Id => Model.Id;

        [System.ComponentModel.DisplayName("Nazwa")]
        public override string DisplayName => Name;

        [UIListColumn(13)]
        [UILayout(0, 0)]
        [System.ComponentModel.DisplayName("Nazwa")]
        public string Name => Model.DisplayName;


        public RegisterModelVM(RegisterModel model)
        {
            Model = model;
        }
    }
}
