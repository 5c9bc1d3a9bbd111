/*
 * Dialog for entering a code. ActiveMember names Code, so the single Code field is the active
 * member. Ok has an empty body, and its attribute closes the dialog with the OK result and
 * UseReturnValue. ToString supplies the dialog's caption text.
 */
using ELMEVEX.UI.Attributes;
using Allaren.UI.ViewModels;

namespace Allaren.UI.ViewProcedure
{
    [UIWindowLayout(MinWidth = 400, MinHeight = 200, MaxHeight = 400)]
    [UIController]
    [UIView(ActiveMemberProperty = nameof(ActiveMember))]
    [UINavigationMenu(nameof(Ok))]
    class ViewProcedureScanVM : VendoBaseVM
    {
        string _code;
        [UILayout(0)]
        [UIKeyboard(UIKeyboardEnterBehavior.Enter)]
        public string Code
        {
            get { return _code; }
            set { SetValue(nameof(Code), ref _code, value); }
        }

        [UIAction(Behavior = UICommandBehavior.CloseDialogOk | UICommandBehavior.UseReturnValue)]
        [UIIcon(typeof(AppIcons), nameof(Ok))]
        public void Ok()
        { }

        public override string ToString()
        {
            return "Wprowadzanie kodu";
        }
        [UIBrowsable(false)]
        public string ActiveMember { get; set; } = nameof(Code);
    }
}
