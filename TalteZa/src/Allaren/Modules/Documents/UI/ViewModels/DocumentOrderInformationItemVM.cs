/*
 * Read-only row showing one order-information line: code, unit, price, name and the adopted,
 * completed, cancelled and remaining quantities. Each quantity column gets its own named style
 * colour. The row has both list-column order and grid-layout positions, with four layout columns
 * per row.
 */
using System.ComponentModel;
using Allaren.Modules.Documents.Data.Entities;
using Allaren.Modules.Documents.Data.Models;
using FenraNix.UI.Annotations;

namespace Allaren.Modules.Documents.UI.ViewModels
{
public class DocumentOrderInformationItemVM
{
    public DocumentOrderInformationListItemModel Model { get; }


    [UIListColumn(58)]
    [UILayout(0, 0, ColumnSpan = 2)]
    [DisplayName("Kod")]
    public string Code => Model.Code;

    [UIListColumn(62, Size = 40)]
    [UILayout(0, 2)]
    [DisplayName("Jednostka")]
    public string UnitCode => Model.UnitCode;

    [UIListColumn(66, Size = 60)]
    [UILayout(0, 3)]
    [DisplayName("Cena")]
    public string Price => $"{Model.Price} {Model.CurrencyCode}";


    [UIListColumn(70)]
    [UILayout(1, 0, ColumnSpan = 4)]
    [DisplayName("Nazwa")]
    public string Name => Model.Name;


    [UIListColumn(75, Size = 40)]
    [UILayout(2, 0)]
    [DisplayName("Il. na zam.")]
    public decimal Adopted => Model.Adopted;

    [UIListColumn(79, Size = 40)]
    [UILayout(2, 1)]
    [UIStyle(Color = "Success")]
    [DisplayName("Wykonano")]
    public decimal Completed => Model.Completed;

    [UIListColumn(84, Size = 40)]
    [UILayout(2, 2)]
    [UIStyle(Color = "Danger")]
    [DisplayName("Anulowano")]
    public decimal Canceled => Model.Canceled;

    [UIListColumn(89, Size = 40)]
    [UILayout(2, 3)]
    [UIStyle(Color = "Info")]
    [DisplayName("Pozostało")]
    public decimal Remained => Model.Remained;


    /// <summary>
    /// There is no null check, so every accessor throws if model is null.
    /// </summary>
    public DocumentOrderInformationItemVM(DocumentOrderInformationListItemModel model)
    {
        Model = model;
    }
}
}
