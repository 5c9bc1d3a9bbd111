/*
 * Shows one RegisterModel as a single-column list row. Both the visible Name and DisplayName read
 * the model's DisplayName, and Id passes the model's Id through.
 */
using Allaren.Data;
using TalteZa.Data;
using TalteZa.Data.Settings;
using Allaren.UI;
using Allaren.UI.ViewModels;
using ELMEVEX.UI.Attributes;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
    public class RegisterModelVM : ListItemVM
    {
        public RegisterModel Model { get; }

        public override int Id => Model.Id;

        public override string DisplayName => Name;

        [UIListColumn]
        [UILayout(0, 0)]
        public string Name => Model.DisplayName;

        public RegisterModelVM(RegisterModel model)
        {
            Model = model;
        }
    }
}
