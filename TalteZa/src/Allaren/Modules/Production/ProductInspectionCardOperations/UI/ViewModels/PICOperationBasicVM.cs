/*
 * Presents one PICOperation entity as a grouped, mostly editable form. Each property reads a
 * member of Model. Where a property has a setter, it writes back through SetValue, passing the
 * property name plus getter and setter lambdas over that same member. The order number, its link
 * and the unit id are read-only. Layout comes entirely from attributes: header and first-details
 * fields use UIGroup with row/column positions, while the later flags, quantities, costs and
 * lookups use a single ascending UILayout number. PICOperationGeneralVM creates this view model
 * through VendoAsyncClassFactory, hands it its own Model and attaches it as a child, so both view
 * models edit the same entity instance.
 */
#nullable enable

using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Vendo.Extensions;
using Allaren.Modules.Orders.Data.Entities;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCardOperations.UI.ViewModels;

/// <summary>
/// Model here exposes the PICOperation members that every property below reads and writes.
/// </summary>
public class PICOperationBasicVM : LogicEntityGeneralElementVM<PICOperation>
{
    /// <summary>
    /// The parameterless constructor is marked Obsolete so that direct calls raise a warning;
    /// PICOperationGeneralVM obtains instances through VendoAsyncClassFactory.Create instead.
    /// </summary>
    [Obsolete("#ViewModelConstructor")]
    public PICOperationBasicVM()
    {
    }

    /// <summary>
    /// Always true in this class, unlike PICOperationGeneralVM, which takes CanWrite from its
    /// parent view model.
    /// </summary>
    public bool CanWrite => true;

    /* GROUP[ HEADER  ] - Nagłówek */

    [UIGroup(nameof(HeaderGroup), true)]
    [UILayout(row: 0, column: 0)]
    [UILabel(false)]
    public string HeaderGroup => "Nagłówek";

    /// <summary>
    /// Read-only text, with no setter. UILink names OrderIdLink as the property whose value this
    /// field points to.
    /// </summary>
    [UILayout(row: 0, column: 0)]
    [UIGroup(nameof(HeaderGroup))]
    [UILink(LinkProperty = nameof(OrderIdLink))]
    public string? Zlecenie => Model.OrderNumber;

    /// <summary>
    /// Pairs the Order entity type with Model.OrderId. If OrderId is null, the pair is still
    /// created with a null id.
    /// </summary>
    public object? OrderIdLink => EntityTypeAndId.Create<Order>(Model.OrderId);

    [UILayout(row: 0, column: 1)]
    [UIGroup(nameof(HeaderGroup))]
    public string? Wyrob => "do zrobienia";

    [UILayout(row: 0, column: 2)]
    [UIGroup(nameof(HeaderGroup))]
    public string? Technologia => "do zrobienia";

    /* GROUP[ DETAILS 1  ] -  Details1 */

    [UIGroup(nameof(GroupDetails1), true)]
    [UILayout(row: 1, column: 0)]
    [UILabel(false)]
    public string GroupDetails1 => "Details1";

    /// <summary>
    /// ColumnSpan = 2 lets the name occupy two columns of row 0 inside GroupDetails1.
    /// </summary>
    [UILayout(row: 0, column: 0, ColumnSpan = 2)]
    [UIGroup(nameof(GroupDetails1))]
    public string? Nazwa
    {
        get => Model.Name;
        // Every editable property repeats this pattern: the name passed to SetValue equals the
        // property name, and both lambdas target the same Model member as the get accessor. A
        // copied block that mismatches any of the three would read one field while writing
        // another.
        set => SetValue(
            nameof(Nazwa),
            getter: () => Model.Name,
            setter: v => Model.Name = v,
            value);
    }

    /// <summary>
    /// Uses the Editor string type with the arguments 3 and 12, and spans two columns like Nazwa.
    /// </summary>
    [UILayout(row: 1, column: 0, ColumnSpan = 2)]
    [UIString(UIStringType.Editor, 3, 12)]
    [UIGroup(nameof(GroupDetails1))]
    public string? Opis
    {
        get => Model.Description;
        set => SetValue(
            nameof(Opis),
            getter: () => Model.Description,
            setter: v => Model.Description = v,
            value);
    }

    /// <summary>
    /// A plain nullable int bound to Model.OperationId, with no lookup attribute, unlike
    /// DefaultWorkstationId.
    /// </summary>
    [UILayout(row: 2, column: 0)]
    [UIGroup(nameof(GroupDetails1))]
    public int? Operacja
    {
        get => Model.OperationId;
        set => SetValue(
            nameof(Operacja),
            getter: () => Model.OperationId,
            setter: v => Model.OperationId = v,
            value);
    }

    /// <summary>
    /// Read-only, with no setter, so the unit id can only change on Model itself. VendoUIDictionary
    /// ties the value to the Unit dictionary type.
    /// </summary>
    [UILayout(row: 2, column: 1)]
    [UIGroup(nameof(GroupDetails1))]
    [VendoUIDictionary(VendoDictionaryType.Unit)]
    public int? Jednostka => Model.UnitId;

    /// <summary>
    /// DisplayName supplies the visible label, so renaming the property does not change what is
    /// shown.
    /// </summary>
    [UILayout(row: 2, column: 2)]
    [UIGroup(nameof(GroupDetails1))]
    [DisplayName("Ciąg tech.")]
    public int? TechSeqId
    {
        get => Model.TechSeqId;
        set => SetValue(
            nameof(TechSeqId),
            getter: () => Model.TechSeqId,
            setter: v => Model.TechSeqId = v,
            value);
    }


    /* Ilość op. */

    [UILayout(row: 3, column: 0)]
    [UIGroup(nameof(GroupDetails1))]
    [UILabel(false)]
    public string IloscOper => "Ilość op. (Licznik/Mianownik)";

    /// <summary>
    /// Shares row 3, column 0 with the IloscOper label string, which has UILabel(false).
    /// </summary>
    [UILayout(row: 3, column: 0)]
    [UIGroup(nameof(GroupDetails1))]
    [DisplayName("Ilość licznik")]
    public decimal? QuantityCounter
    {
        get => Model.QuantityCounter;
        set => SetValue(
            nameof(QuantityCounter),
            getter: () => Model.QuantityCounter,
            setter: v => Model.QuantityCounter = v,
            value);
    }

    [UILayout(row: 3, column: 1)]
    [UIGroup(nameof(GroupDetails1))]
    [DisplayName("Ilość mianownik")]
    public decimal? QuantityDenominator
    {
        get => Model.QuantityDenominator;
        set => SetValue(
            nameof(QuantityDenominator),
            getter: () => Model.QuantityDenominator,
            setter: v => Model.QuantityDenominator = v,
            value);
    }

    /// <summary>
    /// Counter, denominator and QuantityCo are stored independently on Model. Nothing in this class
    /// derives one from the others, so changing the counter leaves QuantityCo untouched.
    /// </summary>
    [UILayout(row: 3, column: 2)]
    [UIGroup(nameof(GroupDetails1))]
    [DisplayName("Współczynnik ( + )")]
    public decimal? QuantityCo
    {
        get => Model.QuantityCo;
        set => SetValue(
            nameof(QuantityCo),
            getter: () => Model.QuantityCo,
            setter: v => Model.QuantityCo = v,
            value);
    }


    /* Zaznaczanie operacji */

    [UILayout(113)]
    [DisplayName("Rejestracja pracowników")]
    public bool? RegisterWorkers
    {
        get => Model.RegisterWorkers;
        set => SetValue(
            nameof(RegisterWorkers),
            getter: () => Model.RegisterWorkers,
            setter: v => Model.RegisterWorkers = v,
            value);
    }

    /// <summary>
    /// This flag and every property after it use a single ascending UILayout number, from 113 up to
    /// 254, and carry no UIGroup attribute. They are therefore not placed in HeaderGroup or
    /// GroupDetails1.
    /// </summary>
    [UILayout(118)]
    [DisplayName("Rejestracja stanowisk")]
    public bool? RegisterWorkstations
    {
        // Being bool?, each flag admits null as a third value that is distinct from false.
        get => Model.RegisterWorkstations;
        set => SetValue(
            nameof(RegisterWorkstations),
            getter: () => Model.RegisterWorkstations,
            setter: v => Model.RegisterWorkstations = v,
            value);
    }

    [UILayout(123)]
    [DisplayName("Rejestracja start/stop")]
    public bool? RegisterStartStop
    {
        get => Model.RegisterStartStop;
        set => SetValue(
            nameof(RegisterStartStop),
            getter: () => Model.RegisterStartStop,
            setter: v => Model.RegisterStartStop = v,
            value);
    }

    [UILayout(128)]
    [DisplayName("Rejestracja rbh")]
    public bool? RegisterWorkHours
    {
        get => Model.RegisterWorkHours;
        set => SetValue(
            nameof(RegisterWorkHours),
            getter: () => Model.RegisterWorkHours,
            setter: v => Model.RegisterWorkHours = v,
            value);
    }

    [UILayout(133)]
    [DisplayName("Rejestracja Tpz")]
    public bool? RegisterTPZ
    {
        get => Model.RegisterTPZ;
        set => SetValue(
            nameof(RegisterTPZ),
            getter: () => Model.RegisterTPZ,
            setter: v => Model.RegisterTPZ = v,
            value);
    }

    [UILayout(141)]
    [DisplayName("Rejestracja ilości dobrych")]
    public bool? RegisterQtyOk
    {
        get => Model.RegisterQtyOk;
        set => SetValue(
            nameof(RegisterQtyOk),
            getter: () => Model.RegisterQtyOk,
            setter: v => Model.RegisterQtyOk = v,
            value);
    }

    [UILayout(149)]
    [DisplayName("Rejestracja braków naprawialnych")]
    public bool? RegisterQtyDeficienciesRepairable
    {
        get => Model.RegisterQtyDeficienciesRepairable;
        set => SetValue(
            nameof(RegisterQtyDeficienciesRepairable),
            getter: () => Model.RegisterQtyDeficienciesRepairable,
            setter: v => Model.RegisterQtyDeficienciesRepairable = v,
            value);
    }

    [UILayout(157)]
    [DisplayName("Rejestracja braków nienaprawialnych")]
    public bool? RegisterQtyDeficienciesNonRepairable
    {
        get => Model.RegisterQtyDeficienciesNonRepairable;
        set => SetValue(
            nameof(RegisterQtyDeficienciesNonRepairable),
            getter: () => Model.RegisterQtyDeficienciesNonRepairable,
            setter: v => Model.RegisterQtyDeficienciesNonRepairable = v,
            value);
    }

    [UILayout(165)]
    [DisplayName("Rejestracja ilości do weryfikacji")]
    public bool? RegisterQtyToVerify
    {
        get => Model.RegisterQtyToVerify;
        set => SetValue(
            nameof(RegisterQtyToVerify),
            getter: () => Model.RegisterQtyToVerify,
            setter: v => Model.RegisterQtyToVerify = v,
            value);
    }


    [UILayout(174)]
    public decimal? Tpz
    {
        get => Model.Tpz;
        set => SetValue(
            nameof(Tpz),
            getter: () => Model.Tpz,
            setter: v => Model.Tpz = v,
            value);
    }

    /* Wyniki */

    [UILayout(181)]
    [DisplayName("Wydajność")]
    public decimal? Efficiency
    {
        get => Model.Efficiency;
        set => SetValue(
            nameof(Efficiency),
            getter: () => Model.Efficiency,
            setter: v => Model.Efficiency = v,
            value);
    }

    /// <summary>
    /// UINumeric asks for two decimal places and a % unit. The getter returns
    /// Model.WorkerEngagement as is, with no multiplication by 100 here, so 85.5 stays 85.5.
    /// </summary>
    [UILayout(189)]
    [DisplayName("Zaangażowanie pracowników")]
    [UINumeric(DecimalPlaces = 2, Unit = "%")]
    public decimal? WorkerEngagement
    {
        get => Model.WorkerEngagement;
        set => SetValue(
            nameof(WorkerEngagement),
            getter: () => Model.WorkerEngagement,
            setter: v => Model.WorkerEngagement = v,
            value);
    }

    [UILayout(198)]
    [DisplayName("Operacja z transferu na magazyn")]
    public bool? OperationFromTransferToWarehouse
    {
        get => Model.OperationFromTransferToWarehouse;
        set => SetValue(
            nameof(OperationFromTransferToWarehouse),
            getter: () => Model.OperationFromTransferToWarehouse,
            setter: v => Model.OperationFromTransferToWarehouse = v,
            value);
    }

    /// <summary>
    /// Each cost is stored separately; no total or per-unit cost is calculated in this view model.
    /// </summary>
    [UILayout(206)]
    [DisplayName("Koszt akordu")]
    public decimal? ChunkCost
    {
        get => Model.ChunkCost;
        set => SetValue(
            nameof(ChunkCost),
            getter: () => Model.ChunkCost,
            setter: v => Model.ChunkCost = v,
            value);
    }

    [UILayout(214)]
    [DisplayName("Koszt kooperacji")]
    public decimal? CooperationCost
    {
        get => Model.CooperationCost;
        set => SetValue(
            nameof(CooperationCost),
            getter: () => Model.CooperationCost,
            setter: v => Model.CooperationCost = v,
            value);
    }

    [UILayout(222)]
    [DisplayName("Koszt pracy")]
    public decimal? WorkCost
    {
        get => Model.WorkCost;
        set => SetValue(
            nameof(WorkCost),
            getter: () => Model.WorkCost,
            setter: v => Model.WorkCost = v,
            value);
    }

    /// <summary>
    /// Unlike WorkerEngagement, this has no UINumeric attribute, and it is not computed from the
    /// deficiency quantities or flags above.
    /// </summary>
    [UILayout(230)]
    [DisplayName("Procent braków")]
    public decimal? PercentageOfDeficiencies
    {
        get => Model.PercentageOfDeficiencies;
        set => SetValue(
            nameof(PercentageOfDeficiencies),
            getter: () => Model.PercentageOfDeficiencies,
            setter: v => Model.PercentageOfDeficiencies = v,
            value);
    }

    [UILayout(238)]
    public decimal? Tj
    {
        get => Model.Tj;
        set => SetValue(
            nameof(Tj),
            getter: () => Model.Tj,
            setter: v => Model.Tj = v,
            value);
    }


    /// <summary>
    /// Holds only the numeric id of the entry chosen from the Workstations list lookup; null means
    /// none is chosen.
    /// </summary>
    [UILayout(245)]
    [DisplayName("Domyślne stanowisko")]
    [VendoUIListLookup(VendoListType.Workstations)]
    public int? DefaultWorkstationId
    {
        get => Model.DefaultWorkstationId;
        set => SetValue(
            nameof(DefaultWorkstationId),
            getter: () => Model.DefaultWorkstationId,
            setter: v => Model.DefaultWorkstationId = v,
            value);
    }

    [UILayout(254)]
    [DisplayName("Ilość osób")]
    public int? PersonelCount
    {
        get => Model.PersonelCount;
        set => SetValue(
            nameof(PersonelCount),
            getter: () => Model.PersonelCount,
            setter: v => Model.PersonelCount = v,
            value);
    }
}
