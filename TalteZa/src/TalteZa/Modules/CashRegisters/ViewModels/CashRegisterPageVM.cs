/*
 * Page view model for the cash register section. It holds one cash register list, which is created
 * on first read and is also returned as the page's active list. The page's own Available is always
 * true. Whether the page can be reached is decided by the static PageAvailable instead.
 */
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using TalteZa.Data;
using Allaren.Data;
using Allaren.Logic;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
  [UIController(typeof(CashRegistersPageController))]
  public class CashRegisterPageVM: VendoPageVM
  {
    private ListVM _cashRegister;
    /// <summary>
    /// Requires all three: the work mode is not Warehouseman, the cash register is enabled in
    /// settings, and the user has cash register permission.
    /// </summary>
    internal static bool PageAvailable
    {
      get
      {
        return ProfileManager.Instance.Profile.WorkMode != TalteZaMode.Warehouseman &&
          Data.Settings.SettingsManager.Current.EnableCashRegister && VendoPermissionManager.CanAccessCashRegister;
      }
    }

    public override bool Available
    {
      get
      {
        return true;
      }
    }

    public override TalteZaPageType PageType
    {
      get
      {
        return TalteZaPageType.CashRegister;
      }
    }

    [UILayout]
    public ListVM CashRegisters
    {
      get
      {
        // The field is passed by ref so the list can be created on first read and kept for later
        // reads.
        return GetOrCreateChild(ref _cashRegister, () => new CashRegistersVM());
      }
    }

    public override string ToString()
    {
      return Resources.Names.CashRegister;
    }

    public override ListVM GetActiveList()
    {
      return CashRegisters;
    }
  }
}
