/*
 * Wraps one ClientPersonListItemModel as a row of the client people list, exposing name, email and
 * phone columns. Id and loading of the full ClientPerson entity are taken from the model.
 */
using System.ComponentModel;
using FenraNix.UI.Annotations;
using System.Threading.Tasks;
using Allaren.Data.Entities.Core;
using Allaren.Data.Linq;
using Allaren.Modules.CRM.ClientPeople.Data.Entities;
using Allaren.Modules.CRM.ClientPeople.Data.Models;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.ClientPeople.UI.ViewModels
{
    [UIStyle(Color = "@secondary-text")]
    public class ClientPersonListItemVM : ListItemVM<ClientPersonListItemModel>, IEntityContainer<ClientPerson>
    {
        #region Properties

        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName => Name;

        [DisplayName("Imię i nazwisko")]
        [UIListColumn(ListColumnType.Name, Size = 100)]
        [UILayout(0)]
        public string Name => $"{Model.Surname} {Model.Forename}";

        [DisplayName("Adresy email")]
        [UIListColumn(ListColumnType.EmailAddress, Size = 120)]
        public string EmailAddress => Model.EmailAddress;

        [DisplayName("Telefony")]
        [UIListColumn(ListColumnType.PhoneNumber, Size = 120)]
        public string PhoneNumber => Model.PhoneNumber;


        #endregion

        #region Constructors

        public ClientPersonListItemVM(ClientPersonListItemModel model)
        {
            Model = model;
        }

        #endregion

        /// <summary>
        /// Satisfies IEntityContainer by returning the model's own task unchanged.
        /// </summary>
        public Task<ClientPerson> GetModel()
        {
            return Model.GetModel();
        }
    }
}
