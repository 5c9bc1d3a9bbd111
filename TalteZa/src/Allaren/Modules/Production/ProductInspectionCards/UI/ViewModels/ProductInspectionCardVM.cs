/*
 * Document-window view model for a single product inspection card, shown in workspace mode, whose
 * tabs are child view models created on demand. Each tab property carries a RecordPage order and a
 * display name. On first access GetOrCreateChild builds the child and stores it in the backing
 * field, so later reads reuse that instance. Children receive either the Model itself or a
 * delegate that reads Model.Id, giving 0 while Id is null.
 */
using System;
using System.ComponentModel;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.API.DTO.Produkcja;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels;

[UIWindow(UIWindowType.Document)]
[UIController(typeof(Controllers.ProductInspectionCardController))]
public class ProductInspectionCardVM : RecordVM<ProductInspectionCard>
{
    #region Fields

    /// <summary>
    /// These fields are filled only through GetOrCreateChild: _expenses backs the Outgoings tab and
    /// _incomes the Incomes tab.
    /// </summary>
    private ProductInspectionCardsDispositions _dispositions;
    private ProductInspectionCardsMoves _expenses;
    private ProductInspectionCardGeneral _general;
    private ProductInspectionCardsMoves _incomes;
    private PICOperationsListVM _operationsListVM;
    private ProductInspectionCardOtherInfo _other;
    private ProductInspectionCardSerialNumbers _serialNumbers;

    #endregion

    #region UI

    protected override RecordVMMode ViewMode => RecordVMMode.Workspace;

    [RecordPage(31)]
    [DisplayName("Dane podstawowe")]
    public ProductInspectionCardGeneral General1 => GetOrCreateChild(ref _general, () => new ProductInspectionCardGeneral(Model));

    [RecordPage(35)]
    [DisplayName("Operacje")]
    public PICOperationsListVM OperationsListVM => GetOrCreateChild(ref _operationsListVM, () => new PICOperationsListVM(() => Model.Id ?? 0));

    [RecordPage(37)]
    [DisplayName("Numery seryjne")]
    public ProductInspectionCardSerialNumbers SerialNumbers => GetOrCreateChild(ref _serialNumbers, () => new ProductInspectionCardSerialNumbers(() => Model.Id ?? 0));

    [RecordPage(41)]
    [DisplayName("Dyspozycje magazynowe")]
    public ProductInspectionCardsDispositions Dispositions => GetOrCreateChild(ref _dispositions, () => new ProductInspectionCardsDispositions(Model));

    [RecordPage(45)]
    [DisplayName("Rozchody")]
    public ProductInspectionCardsMoves Outgoings => GetOrCreateChild(ref _expenses, () => new ProductInspectionCardsMoves(Model, MaterialowkaRodzaj.Rozchod));

    [RecordPage(47)]
    [DisplayName("Przychody")]
    public ProductInspectionCardsMoves Incomes => GetOrCreateChild(ref _incomes, () => new ProductInspectionCardsMoves(Model, MaterialowkaRodzaj.Przychod));

    [RecordPage(51)]
    [DisplayName("Pozostałe")]
    public ProductInspectionCardOtherInfo General2 => GetOrCreateChild(ref _other, () => new ProductInspectionCardOtherInfo(Model));

    #endregion

    #region Ctor
    /// <summary>
    /// The obsolete attribute has its error flag set to true, so direct construction in code does
    /// not compile and instances must come from AllarenAsyncClassFactory.
    /// </summary>
    [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
    public ProductInspectionCardVM()
    {
    }
    #endregion

    /// <summary>
    /// The pattern is translated first and Model.Number is inserted afterwards, so card number 12
    /// shows as "KKW nr 12" when no translation applies.
    /// </summary>
    public override string ToString() => "KKW nr {0}".TX().SafeTranslationFormat(Model.Number);
}
