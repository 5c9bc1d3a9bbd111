/*
 * List rows for phone numbers that read every shown value from the PhoneNumberListItemModel given
 * to the constructor. The attributes mark which properties become list columns and where they sit.
 * The grouped variant adds a Group column carrying a GroupIndex, so a list can group rows by it.
 * GetModel hands loading of the full PhoneNumber entity on to the list model.
 */
using System.Threading.Tasks;
using FenraNix.UI.Annotations;
using Allaren.Collections.ObjectModel;
using Allaren.Data;
using Allaren.Modules.Common.ViewModels;
using Allaren.Modules.CRM.PhoneNumbers.Data.Entities;
using Allaren.Modules.CRM.Contacts.UI.ViewModels;
using Allaren.Modules.CRM.PhoneNumbers.UI.Controllers;
using Allaren.Modules.CRM.PhoneNumbers.Data.Models;
using Allaren.Modules.CRM.PhoneNumbers.Data.Repositories;
using Allaren.Data.Entities.Core;
using System.ComponentModel;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels
{
    public class PhoneNumbersItemVM : ListItemVM, IEntityContainer<PhoneNumber>
    {
        /// <summary>
        /// Set only in the constructor. Id, Number and Group all dereference it, so a null model
        /// throws on first read.
        /// </summary>
        public PhoneNumberListItemModel Model { get; }
        public override int Id => Model.Id;

        [DisplayName("Nazwa")]
        public override string DisplayName => Number;

        [DisplayName("Numer")]
        [UIListColumn(order: 23)]
        [UILayout(0, 0)]
        public string Number => Model.Number;

        public PhoneNumbersItemVM(PhoneNumberListItemModel model)
        {
            Model = model;
        }
        /// <summary>
        /// Returns the list model's task unchanged, with no caching here.
        /// </summary>
        public Task<PhoneNumber> GetModel()
        {
            return Model.GetModel();
        }
    }

    public class GroupedPhoneNumbersItemVM : PhoneNumbersItemVM
    {
        [UIListColumn(order: 38, GroupIndex = 0)]
        [DisplayName("Grupa")]
        public string Group => Model.Group;

        public GroupedPhoneNumbersItemVM(PhoneNumberListItemModel model) : base(model)
        {
        }
    }
}
