/*
 * Wraps a PhoneNumberConnectedObject for display; Id is set separately from Model, and DisplayName
 * is null while Model is null.
 */
using System.ComponentModel;
using Allaren.Data;
using Allaren.Modules.CRM.PhoneNumbers.Data.Repositories;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.CRM.PhoneNumbers.UI.ViewModels
{
    public class PhoneNumberConnectedObjectVM : AllarenBaseVM
    {
        public int Id { get; set; }

        [DisplayName("Nazwa")]
        public string DisplayName => Model?.DisplayName;
        public PhoneNumberConnectedObject Model { get; set; }
    }
}
