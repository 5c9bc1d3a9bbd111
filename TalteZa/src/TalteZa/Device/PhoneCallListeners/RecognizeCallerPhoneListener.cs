/*
 * Shows the matched record's name while an unknown number is ringing and clears it once the call
 * is answered. IsAvailable admits IncomingCallStarted and IncomingCallAnswered when the
 * recognition setting is on and either view permission is held. On start, OnCallStateChanged shows
 * a CallingNotification if the number is not in the device contacts and exactly one connected
 * object matches. On answer, it closes that notification.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API.DTO;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Device;
using Allaren.Framework;
using TalteZa.Device.PhoneCallReceivers;
using TalteZa.Device.Helpers;
using TalteZa.Data.Repositories;
using Allaren.Modules.Profiles.Logic;

namespace TalteZa.Device.PhoneCallListeners
{
    public class RecognizeCallerPhoneListener : IPhoneCallsListener
    {
        public async Task<bool> IsAvailable(PhoneCallEventArgs e)
        {
            var result = (e.Type == PhoneCallEventType.IncomingCallStarted ||
                          e.Type == PhoneCallEventType.IncomingCallAnswered);
            if (result)
                result &= await AllarenSettingsManager.GetTryRecognizeUnknownPhoneNumbers();

            return result &&
                   (AllarenPermissionManager.HasPermission(UprawnienieTyp.KartotekaKlientow_Podglad) ||
                    AllarenPermissionManager.HasPermission(UprawnienieTyp.KatalogPojec_Podglad));
        }

        public async Task OnCallStateChanged(PhoneCallEventArgs e)
        {
            var contacts = AllarenDependencyManager.Get<IContactsService>();

            // Only the start event runs a lookup; the answered event goes straight to the close
            // below.
            if (e.Type == PhoneCallEventType.IncomingCallStarted && !contacts.HasContacts(e.NormalizedNumber))
            {
                var powiazane = await AllarenAppContext.ExecuteDataMethodDependingOnMode(() =>
                    AllarenUnitOfWork.Instance.GetRepository<IPhoneNumberRepository>().GetConnectedObjects(e.NormalizedNumber, null));
                // Zero or several matches leave the ringing call without a notification.
                if (powiazane.Count == 1)
                    NotificationsHelper.Default.Show(
                        (string)null,
                        NotificationKind.CallingNotification,
                        $"Allaren - {ProfileManager.Instance.Profile.CompanyName}",
                        $"{powiazane.First().DisplayName} dzwoni.", (NotificationOptions)null);
            }
            // Answering removes the caller notification shown at start.
            if (e.Type == PhoneCallEventType.IncomingCallAnswered)
                NotificationsHelper.Default.Close(NotificationKind.CallingNotification);
        }
    }
}
