/*
 * App window entry for the cash register, with a fixed caption, icon and menu order 7. It is
 * available only when CashRegisterPageVM.PageAvailable holds. Its content is a page view model
 * wrapped in a UI model context.
 */
using ELMEVEX.App.Windows;
using ELMEVEX.UI;
using FenraNix.UI.Design.Views;
using Allaren.UI.Windows;

namespace TalteZa.Modules.CashRegisters.Windows
{
  [Allaren.Framework.VendoAppWindowExport]
  public class CashRegisterWindow: VendoAppWindowBase
  {

    public override string Caption
    {
      get
      {
        return "Kasa";
      }
    }

    public override object Image
    {
      get
      {
        return AppIcons.CashRegister;
      }
    }

    public override float Order
    {
      get
      {
        return 7F;
      }
    }

    public override bool Available
    {
      get
      {
        return TalteZa.Modules.CashRegisters.ViewModels.CashRegisterPageVM.PageAvailable;
      }
    }

    public override object CreateContent(IAppWindowContainer container)
    {
      // Each call builds a new page view model, so windows share no list state.
      return new FenraNix.UI.UIModelContext(new TalteZa.Modules.CashRegisters.ViewModels.CashRegisterPageVM());
    }


  }
}
