/*
 * Routes a phone call, SMS or e-mail for a record to ICommunicationService, picking the target
 * from a comma-separated cached string. A null or whitespace string shows a warning and stops. A
 * string without a comma is passed on as it is. With a comma, a select dialog is built for the
 * record's id and data type, and the focused item's value is sent when Enter is pressed.
 */
using System;
using ELMEVEX.Data;
using ELMEVEX.UI;
using Vendo.API.DTO;
using Allaren.Framework;
using TalteZa.Device;
using TalteZa.Modules.CRM.EmailAddresses;
using TalteZa.Modules.CRM.PhoneNumbers;
using Allaren.UI;

namespace TalteZa.Modules
{
    public static class CommunicationManager
    {
        public static void Call(int id, TypDanychRekordu dataType, string cachedPhoneNumbers = null)
        {
            // Call and SendSms share the same selection path and differ only in the service method
            // the chosen number is handed to.
            SelectPhoneNumber(id, dataType, x => {
                    VendoDependencyManager.Get<ICommunicationService>().PhoneCall(x);
                }
                , cachedPhoneNumbers);
        }

        public static void SendSms(int id, TypDanychRekordu dataType, string cachedPhoneNumbers = null)
        {
            SelectPhoneNumber(id, dataType, x => {
                    VendoDependencyManager.Get<ICommunicationService>().SendSms(x);
                }
                , cachedPhoneNumbers);
        }

        public static void SendEmail(int id, TypDanychRekordu dataType, string cachedEmailAddresses = null)
        {
            if (string.IsNullOrWhiteSpace(cachedEmailAddresses))
            {
                UIManager.ShowMessage(null, DataStateType.Warning, "Nie zdefiniowano adresów e-mail");
                return;
            }

            if (!cachedEmailAddresses.Contains(","))
            {
                VendoDependencyManager.Get<ICommunicationService>().SendEmail(cachedEmailAddresses);
                return;
            }

            // The dialog lists the addresses the view model loads for id and dataType, not the
            // parts of the cached string, which only decides whether a dialog is needed.
            var vm = new EmailAddressesVM(dataType, () => id);
            vm.EnterAction = () =>
                {
                    VendoDependencyManager.Get<ICommunicationService>().SendEmail((vm.FocusedItem as EmailAddressesItemVM).Address);
                };

            // The close callback is empty, so sending happens only through EnterAction.
            VendoUIManager.ShowSelectDialog(vm, (EmailAddressesVM x) => {
                }
                );
        }

        private static void SelectPhoneNumber(int id, TypDanychRekordu dataType, Action<string> onSelect, string cachedPhoneNumbers)
        {
            if (string.IsNullOrWhiteSpace(cachedPhoneNumbers))
            {
                UIManager.ShowMessage(null, DataStateType.Warning, "Nie zdefiniowano telefonów");
                return;
            }

            if (!cachedPhoneNumbers.Contains(","))
            {
                onSelect?.Invoke(cachedPhoneNumbers);
                return;
            }

            // As with e-mail, the listed numbers come from the record lookup, not from splitting
            // cachedPhoneNumbers.
            var vm = new PhoneNumbersVM(dataType, () => id);
            vm.EnterAction = () => {
                onSelect?.Invoke((vm.FocusedItem as PhoneNumbersItemVM).Number);
            };
            VendoUIManager.ShowSelectDialog(vm, (PhoneNumbersVM x) => {
                }
                );
        }
    }
}
