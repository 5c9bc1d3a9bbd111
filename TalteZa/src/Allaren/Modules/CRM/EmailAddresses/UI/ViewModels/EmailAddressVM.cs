/*
 * Shows one email address entity as an editable form. Two group labels set the order of the
 * sections. The four field properties read from the wrapped Model and write back through SetValue,
 * and each carries its group, layout position and row. The consent flags turn nullable model
 * values into plain booleans. ToString gives a placeholder caption for an unsaved record that has
 * no address yet.
 */
using System;
using System.ComponentModel;
using Allaren.Data.AllarenExpressions;
using Allaren.Modules.CRM.EmailAddresses.Data.Entities;
using Allaren.Modules.CRM.EmailAddresses.Data.Models;
using Allaren.Modules.CRM.EmailAddresses.UI.Controllers;
using Allaren.UI.Controls;
using Allaren.UI.ViewModels;
using FenraNix.UI.Annotations;
using TalteZa.UI.ViewModels;

namespace Allaren.Modules.CRM.EmailAddresses.UI.ViewModels
{
    [UIController(typeof(Controllers.EmailAddressController))]
    public class EmailAddressVM : LogicEntityVM<EmailAddress>
    {
        [UILayout(0)]
        [UIGroup]
        public string BasicGroup => "Dane podstawowe";

        [UILayout(1)]
        [UIGroup]
        public string OtherGroup => "Pozostałe";

        [UIGroup(nameof(BasicGroup))]
        [UILayout(28, Row = 0)]
        [DisplayName("Adres e-mail")]
        public string EmailAddress
        {
            get => Model.Address;
            // SetValue gets the property name, a getter and a setter over Model, so the base class
            // performs the write instead of the property assigning Model directly.
            set => SetValue(nameof(EmailAddress), () => Model.Address, v => Model.Address = v, value);
        }

        [UIGroup(nameof(BasicGroup))]
        [UILayout(37, Row = 1)]
        [DisplayName("Uwagi")]
        public string Notes
        {
            get => Model.Notes;
            set => SetValue(nameof(Notes), () => Model.Notes, v => Model.Notes = v, value);
        }

        [UIGroup(nameof(OtherGroup))]
        [UILayout(50, Row = 0)]
        [DisplayName("Zgoda na wysyłanie informacji handlowych")]
        public bool AllowSendCommercialInformation
        {
            // A null model flag reads as false, so an unset consent and a refused one look the
            // same on the form.
            get => Model.AllowSendCommercialInformation ?? false;
            set => SetValue(nameof(AllowSendCommercialInformation), () => Model.AllowSendCommercialInformation, v => Model.AllowSendCommercialInformation = v, value);
        }

        [UIGroup(nameof(OtherGroup))]
        [UILayout(59, Row = 1)]
        [DisplayName("Zgoda na wysyłanie komunikatów i newsletterów")]
        public bool AllowSendMessagesAndNewsletters
        {
            get => Model.AllowSendMessagesAndNewsletters ?? false;
            set => SetValue(nameof(AllowSendMessagesAndNewsletters), () => Model.AllowSendMessagesAndNewsletters, v => Model.AllowSendMessagesAndNewsletters = v, value);
        }

        /// <summary>
        /// Marked obsolete as an error, so any direct new call fails to compile, and the message
        /// names the factory to use.
        /// </summary>
        [Obsolete("Initalize using AllarenAsyncClassFactory", true)]
        public EmailAddressVM() { }

        public override string ToString()
        {
            // A missing Id marks an unsaved record. For example, a new record with Address ""
            // shows the placeholder, while a saved record with "" returns "".
            if (!Model.Id.HasValue)
            {
                if (string.IsNullOrEmpty(Model.Address))
                    return "Nowy adres e-mail";

                return Model.Address;
            }

            return Model.Address;
        }
    }
}
