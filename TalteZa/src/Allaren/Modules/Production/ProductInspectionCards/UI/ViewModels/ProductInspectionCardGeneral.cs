/*
 * Exposes one ProductInspectionCard as an edit form. Each bound property reads from, or writes
 * straight through to, one field of Model, and the setters shown raise no notifications of their
 * own. The five empty Group properties only define layout blocks: a full-width header row, two
 * side-by-side blocks in row 1, then the description and a full-width dates block. Members join a
 * block through UIGroup(nameof(...)), and their UILayout gives their row and column within it.
 * OrderCanWrite, ProductCanWrite and CloseDateCanRead sit beside the fields whose names they share
 * and derive from the card's state.
 */
using System;
using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.Data;
using Allaren.Data.Entities.Core;
using Allaren.Modules.Production.ProductInspectionCards.Data.Entities;
using Allaren.UI;
using Allaren.UI.Attributes;
using Allaren.UI.Lookups;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.Production.ProductInspectionCards.UI.ViewModels
{
    public class ProductInspectionCardGeneral : VendoBaseVMWithSettings
    {
        public ProductInspectionCard Model { get; }


        /// <summary>
        /// The groups return null and carry UILabel(false), so they act only as named containers.
        /// Their first UILayout arguments, 44, 46, 48, 50 and 52, increase in declaration order.
        /// </summary>
        [UIGroup, UILayout(4 * 11, Row = 0, Column = 0, ColumnSpan = 4), UILabel(false)]
        public string Group0 => null;
        [UIGroup, UILayout(4 * 11 + 2, Row = 1, Column = 0), UILabel(false)]
        public string Group1 => null;
        [UIGroup, UILayout(4 * 11 + 4, Row = 1, Column = 1), UILabel(false)]
        public string Group2 => null;
        [UIGroup, UILayout(4 * 11 + 6, Row = 2, Column = 0, ColumnSpan = 4), UILabel(false)]
        public string GroupOpis => null;
        [UIGroup, UILayout(4 * 11 + 8, Row = 3, Column = 0, ColumnSpan = 4), UILabel(false)]
        public string GroupKKW => null;

        /// <summary>
        /// The card number has only a getter and is marked UIStatic, so this form never writes it.
        /// </summary>
        [UIGroup(nameof(Group0)), UILayout(0, 0), DisplayName("Numer"), ELMEVEX.UI.Attributes.UIStatic]
        public string Number => Model.Number;

        [UIGroup(nameof(Group0)), UILayout(0, 1), DisplayName("Zlecenie"), VendoUIListLookup(VendoListType.Orders)]
        public int? Order
        {
            get => Model.OrderID;
            set => Model.OrderID = value;
        }
        /// <summary>
        /// Order and Product become read-only once Model.IsInVendo() returns true. Both flags are
        /// recomputed on every read.
        /// </summary>
        public bool OrderCanWrite => !Model.IsInVendo();

        [UIGroup(nameof(Group1)), UILayout(0, 0), DisplayName("Rozpoczęcie"), UIDateTime(UIDateTimeType.DateTime)]
        public DateTime? Start
        {
            get => Model.Start;
            set => Model.Start = value;
        }
        /// <summary>
        /// Stop is stored in Model.End; no model field is named Stop.
        /// </summary>
        [UIGroup(nameof(Group1)), UILayout(1, 0), DisplayName("Zakończenie"), UIDateTime(UIDateTimeType.DateTime)]
        public DateTime? Stop
        {
            get => Model.End;
            set => Model.End = value;
        }
        /// <summary>
        /// The employee picked from the dictionary is stored as its id in Model.WorkerID.
        /// </summary>
        [UIGroup(nameof(Group1)), UILayout(2, 0), DisplayName("Pracownik"), VendoUIDictionary(VendoDictionaryType.Employee)]
        public int? User
        {
            get => Model.WorkerID;
            set => Model.WorkerID = value;
        }

        [UIGroup(nameof(Group2)), UILayout(0, 0, ColumnSpan = 2), DisplayName("Technologia"), VendoUIListLookup(VendoListType.Technology)]
        public int? Technology
        {
            get => Model.TechnologyID;
            set => Model.TechnologyID = value;
        }
        [UIGroup(nameof(Group2)), UILayout(1, 0, ColumnSpan = 2), DisplayName("Wyrób"), VendoUIListLookup(VendoListType.Articles)]
        public int? Product
        {
            get => Model.ProductID;
            set => Model.ProductID = value;
        }
        public bool ProductCanWrite => !Model.IsInVendo();
        [UIGroup(nameof(Group2)), UILayout(2, 0), DisplayName("Magazyn"), VendoUIDictionary(VendoDictionaryType.Warehouse)]
        public int? Warehouse
        {
            get => Model.WarehouseID;
            set => Model.WarehouseID = value;
        }
        /// <summary>
        /// Quantity shows two decimal places, and its unit comes from QuantityUnit, which always
        /// returns the fixed text "jm".
        /// </summary>
        [UIGroup(nameof(Group2)), UILayout(2, 1), DisplayName("Ilość"), UINumeric(DecimalPlaces = 2, UnitProperty = nameof(QuantityUnit))]
        public decimal? Quantity
        {
            get => Model.Quantity;
            set => Model.Quantity = value;
        }
        public string QuantityUnit => "jm";

        /// <summary>
        /// 31 * 4 + 2 gives 126 as the single UILayout argument. Description is the only member of
        /// GroupOpis.
        /// </summary>
        [UIGroup(nameof(GroupOpis)), UILayout(31 * 4 + 2), DisplayName("Opis"), UIString(UIStringType.Multiline, 3, 5)]
        public string Description
        {
            get => Model.Description;
            set => Model.Description = value;
        }

        /// <summary>
        /// The four GroupKKW dates are read-only and share layout row 7. Creation is in column 0,
        /// work start in 1, work end in 2 and close in 3, even though they are declared in a
        /// different order.
        /// </summary>
        [UIGroup(nameof(GroupKKW)), UILayout(7, 0), DisplayName("Utworzenie KKW"), UIDateTime(UIDateTimeType.Date)]
        public DateTime? CreateDate => Model.CreationDate;
        [UIGroup(nameof(GroupKKW)), UILayout(7, 3), DisplayName("Zamknięcie KKW"), UIDateTime(UIDateTimeType.Date)]
        public DateTime? CloseDate => Model.CloseDate;
        /// <summary>
        /// The read flag for CloseDate follows Model.IsClosed directly.
        /// </summary>
        public bool CloseDateCanRead => Model.IsClosed;
        [UIGroup(nameof(GroupKKW)), UILayout(7, 1), DisplayName("Rozpoczęcie wykonania"), UIDateTime(UIDateTimeType.Date)]
        public DateTime? WorkStart => Model.ProductionStart;
        [UIGroup(nameof(GroupKKW)), UILayout(7, 2), DisplayName("Zakończenie wykonania"), UIDateTime(UIDateTimeType.Date)]
        public DateTime? WorkStop => Model.ProductionEnd;

        /// <summary>
        /// Model is assigned only here and has no setter, so the view model stays bound to one card
        /// for its whole lifetime.
        /// </summary>
        public ProductInspectionCardGeneral(ProductInspectionCard model)
        {
            Model = model;
        }
    }
}
