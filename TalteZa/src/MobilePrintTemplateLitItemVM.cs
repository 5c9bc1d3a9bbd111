/*
 * List item for a print template: the name passed through ToIdentifier is its id, and the name is
 * its display text.
 */
using ELMEVEX;
using TalteZa.Entities;
using Allaren.UI.ViewModels;

public class MobilePrintTemplateLitItemVM : DisplayVM
{
    public MobilePrintTemplate Model { get; }

    public MobilePrintTemplateLitItemVM(MobilePrintTemplate model) : base(model.Name.ToIdentifier(), model.Name)
    {
        Model = model;
    }
}
