/*
 * Fills a selectable list with the employees returned by DbDictionaries, sorted by name and
 * wrapped as id/name display items. ToString supplies the select-employee caption.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using System.Linq;
    using Allaren.UI.ViewModels;
    using TalteZa.Data;
    using TalteZa.Entities;
    using Resources;
    using Xamarin.Forms.Internals;

    public class EmployeesVM : SelectDisplayVM
    {
        public EmployeesVM(bool enableFilter = true) : base(false, enableFilter)
        {
            // Sorting happens before wrapping, so Items ends up in alphabetical order of employee
            // name.
            DbDictionaries.GetEmployees()
                .OrderBy(x => x.Name)
                .Select(x => new DisplayVM(x.Id, x.Name))
                .ForEach(x =>
                {
                    this.Items.Add(x);
                });
        }

        public override string ToString()
        {
            return Names.SelectEmployee;
        }
    }
}
