/*
 * Wraps a client-person list model as a list item: the id comes from the model, the display name
 * is the computed Name, and GetModel fetches the full entity asynchronously by handing the call to
 * the model.
 */
using Zalledor.Resources.Collision;
using System.ComponentModel;
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Api.Users;
using Allaren.Data.Entities.Core;
using Allaren.Data.Entities.Utils;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.Data.Models;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.ClientPeople.UI.ViewModels
{
    public class ClientPeopleItemVM : ListItemVM, IEntityContainer<ClientPerson>
    {
        public ClientPersonListItemModel Model { get; }
        public override int Id => Model.Id;
        public override string DisplayName => Name;

        /// <summary>
        /// Surname comes first, so forename "A" and surname "B" show as "B A"; a null part
        /// concatenates as empty, which leaves the single space in place.
        /// </summary>
        [DisplayName("Nazwa")]

        [UIListColumn(0)]
        [UILayout(0)]
        public string Name => Model.Surname + 
            " " + Model.Forename; 

        public ClientPeopleItemVM(ClientPersonListItemModel model)
        {
            Model = model;
        }

        public Task<ClientPerson> GetModel() => Model.GetModel();
    }

}
