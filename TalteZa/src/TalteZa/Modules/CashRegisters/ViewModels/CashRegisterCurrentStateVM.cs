/*
 * Shows the current state of the cash registers as a list. The report source asks the cash
 * register repository for the current state of the given register and wraps each returned model in
 * an item view model. Each item has two columns: the payment form, and the amount with its
 * currency.
 */
using ELMEVEX.ComponentModel;
using ELMEVEX.UI;
using ELMEVEX.UI.Attributes;
using Allaren.Collections.ObjectModel;
using TalteZa.Data;
using TalteZa.Modules.CashRegisters.Controllers;
using TalteZa.UI.ViewModels;
using Allaren.UI.ViewModels;
using System;
using TalteZa.Models.CashRegisters;

namespace TalteZa.Modules.CashRegisters.ViewModels
{
  [UIDisplay(typeof(Resources.Names))]
  [UIController(typeof(CashRegisterCurrentStateController))]
  public class CashRegisterCurrentStateVM: ListVM
  {

    /// <summary>
    /// registryId is passed to GetCurrentState as given, including null.
    /// </summary>
    public CashRegisterCurrentStateVM(int? registryId): base(false)
    {
      this.Title = Resources.Names.CurrentState;
      // The loader ignores its string argument x, so every load asks the repository the same
      // question for this registryId.
      this.Items = new ReportSource<Models.CashRegisters.CashRegisterCurrentStateModel, CashRegisterCurrentStateItemVM>(

        new Func<string, System.Collections.Generic.IList<Models.CashRegisters.CashRegisterCurrentStateModel>>(x => ((Data.Repositories.CashRegisters.ICashRegisterSummaryRepository)UnitOfWork.Instance.CashRegisterRepository).GetCurrentState(registryId)),
        x => new CashRegisterCurrentStateItemVM(x));

    }

  }

  public class CashRegisterCurrentStateItemVM: ListItemVM
  {
    public Models.CashRegisters.CashRegisterCurrentStateModel Model { get; }

    [UIListColumn]
    [UILayout(0, 0)]
    public string PaymentForm
    {
      get
      {
        return this.Model.PaymentForm;
      }
    }

    [UIListColumn]
    [UILayout(0, 1, HorizontalOptions = LayoutOptions.EndAndExpand)]
    public string Sate
    {
      get
      {
        // "F" uses the culture's number of decimal digits, so 12.5 in EUR shows as "12.50 EUR"
        // where that count is two.
        return this.Model.Sate.ToString("F") + " " + this.Model.Currency;
      }
    }



    public CashRegisterCurrentStateItemVM(CashRegisterCurrentStateModel model)
    {
      this.Model = model;
    }

    /// <summary>
    /// Every item reports Id 0, so items cannot be told apart by Id.
    /// </summary>
    public override int Id
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// The constructor does not set this getter-only property, so it stays null.
    /// </summary>
    public override string DisplayName
    {
      get;
    }



  }
}
