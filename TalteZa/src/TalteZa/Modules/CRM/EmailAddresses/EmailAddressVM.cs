/*
 * View model for editing one e-mail address entity, shown in two layout groups: the address and
 * notes first, then two consent flags. Each setter goes through SetValue with a getter and a
 * setter on the underlying model, so edits land directly on the entity. The UIController attribute
 * ties it to EmailAddressController.
 */
using TalteZa.Data;
using TalteZa.Entities;
using TalteZa.UI.ViewModels;
using ELMEVEX.UI.Attributes;
using TalteZa.Modules.CRM.EmailAddresses.Controllers;

namespace TalteZa.Modules.CRM.EmailAddresses
{
    [UIController(typeof(EmailAddressController))]
    public class EmailAddressVM : LogicEntityVM<TalteZa.Entities.EmailAddress>
    {
        #region Layout

        /// <summary>
        /// Group titles are referenced by name from UIGroup, and layout order 0 places the basic
        /// group before the other one.
        /// </summary>
        [UILayout(0)] public string BasicGroup => "Dane podstawowe";
        [UILayout(1)] public string OtherGroup => "Pozostałe";

        #endregion

        #region Basic

        [UIGroup(nameof(BasicGroup)), UILayout(Row = 0)]
        public string Address
        {
            get { return Model.Address; }
            // The getter lambda lets SetValue compare the current model value before assigning
            // through the setter lambda.
            set { SetValue(nameof(Address), () => Model.Address, v => Model.Address = v, value); }
        }

        [UIGroup(nameof(BasicGroup)), UILayout(Row = 1)]
        public string Notes
        {
            get { return Model.Notes; }
            set { SetValue(nameof(Notes), () => Model.Notes, v => Model.Notes = v, value); }
        }

        [UIGroup(nameof(OtherGroup)), UILayout(Row = 0)]
        public bool AllowSendCommercialInformation
        {
            // The entity stores a nullable flag, so a missing value reads as false, while the
            // setter writes a non-null bool back.
            get { return Model.AllowSendCommercialInformation.GetValueOrDefault(); }
            set { SetValue(nameof(AllowSendCommercialInformation), () => Model.AllowSendCommercialInformation, v => Model.AllowSendCommercialInformation = v, value); }
        }

        [UIGroup(nameof(OtherGroup)), UILayout(Row = 1)]
        public bool AllowSendMessagesAndNewsletters
        {
            get { return Model.AllowSendMessagesAndNewsletters.GetValueOrDefault(); }
            set { SetValue(nameof(AllowSendMessagesAndNewsletters), () => Model.AllowSendMessagesAndNewsletters, v => Model.AllowSendMessagesAndNewsletters = v, value); }
        }

        #endregion

        public EmailAddressVM(TalteZa.Entities.EmailAddress model) : base(model) { }
        
        public override string ToString()
        {
            // An unsaved record with no address yet shows a placeholder title instead of an empty
            // string; a saved record shows its address as is.
            if (!Model.Id.HasValue)
            return string.IsNullOrEmpty(Model.Address) ? "Nowy adres e-mail" : Model.Address;
            return Model.Address;
        }
    }
}
