/*
 * Offers to save a phone contact after an incoming call ends or is missed, when the number is not
 * in the device contacts but matches records in the Allaren data. IsAvailable admits the listener
 * based on the event type, a settings flag and either of two view permissions. OnCallStateChanged
 * closes the calling notification, looks up connected objects for the normalized number and shows
 * a notification. That notification's actions call AddContactDelegate, which relaunches the app
 * with a link to the add-number screen carrying the number and the match count.
 */
using System;
using System.Collections.Generic;
using Allaren.Framework;
using System.Threading.Tasks;
using System.Linq;
using Allaren.API.DTO;
using Allaren.API.DTO.Pracownicy.Uprawnienia;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Device;
using TalteZa.Device.PhoneCallReceivers;
using TalteZa.Device.Helpers;
using TalteZa.Data.Repositories;
using Allaren.Modules.Profiles.Logic;

namespace TalteZa.Device.PhoneCallListeners
{
    public class AddContactPhoneListener : IPhoneCallsListener
    {
        /// <summary>
        /// Returns true only for IncomingCallEnded or MissedCall events when the unknown-number
        /// recognition setting is on and the user holds KartotekaKlientow_Podglad or
        /// KatalogPojec_Podglad; the setting is awaited only once the event type has matched.
        /// </summary>
        public async Task<bool> IsAvailable(PhoneCallEventArgs e)
        {
            var result = (e.Type == PhoneCallEventType.IncomingCallEnded ||
                          e.Type == PhoneCallEventType.MissedCall);
            if (result)
                result &= await AllarenSettingsManager.GetTryRecognizeUnknownPhoneNumbers();

            return result &&
                   (AllarenPermissionManager.HasPermission(UprawnienieTyp.KartotekaKlientow_Podglad) ||
                    AllarenPermissionManager.HasPermission(UprawnienieTyp.KatalogPojec_Podglad));
        }

        public async Task OnCallStateChanged(PhoneCallEventArgs e)
        {
            // Clears the CallingNotification that RecognizeCallerPhoneListener shows while the
            // call rings, whether or not a new notification follows.
            NotificationsHelper.Default.Close(NotificationKind.CallingNotification);

            if (!AllarenDependencyManager.Get<IContactsService>().HasContacts(e.Number))
            {
                // Pracownicy records are always searched and each granted permission adds one
                // type, so a user with both permissions searches three record types.
                var recordTypes = new List<TypDanychRekordu> { TypDanychRekordu.Pracownicy };

                if (AllarenPermissionManager.HasPermission(UprawnienieTyp.KartotekaKlientow_Podglad))
                    recordTypes.Add(TypDanychRekordu.Kontrahenci);
                if (AllarenPermissionManager.HasPermission(UprawnienieTyp.KatalogPojec_Podglad))
                    recordTypes.Add(TypDanychRekordu.KatalogPojecKategoria);

                // The lookup goes through ExecuteDataMethodDependingOnMode, and its result is
                // checked for null and for being empty before any use.
                var powiazane = await AllarenAppContext.ExecuteDataMethodDependingOnMode(() =>
                    AllarenUnitOfWork.Instance.GetRepository<IPhoneNumberRepository>().GetConnectedObjects(e.NormalizedNumber, recordTypes.ToArray()));

                // One match puts that record's DisplayName in the message, while two or more give
                // a generic message; the count is passed on to the launch link either way.
                if (powiazane != null && powiazane.Count > 0)
                    NotificationsHelper.Default.Build(NotificationKind.ResolvedNumberNotification, $"Allaren - {ProfileManager.Instance.Profile.CompanyName}",
                            powiazane.Count == 1
                                ? $"Rozpoznano numer {e.Number} jako {powiazane[0].DisplayName}. Czy chcesz dodać nowy kontakt?"
                                : $"Rozpoznano numer {e.Number} w bazie Allaren. Czy chcesz dodać nowy kontakt?")
                        .AddAction(b => b.Type(NotificationActionType.Yes).Delegate(x => this.AddContactDelegate(x, e.NormalizedNumber, powiazane.Count)))
                        .AddAction(b => b.Title("Dodaj").Type(NotificationActionType.Remove).Delegate(x => AddContactDelegate(x, e.NormalizedNumber, powiazane.Count)))
                        .Show();
            }
        }

        private Task AddContactDelegate(NotificationActionArgs args, string number, int resultsCount)
        {
            AllarenAppPlatform.Current.LaunchApplication(
                new Tuple<string, string>("StartupLink", $"talteza://crm/phonenumbers/addnew?number={number}&resultsCount={resultsCount}"),
                new Tuple<string, string>("StartupProfile", ProfileManager.Instance.Profile?.Id.ToString()));

            return Task.CompletedTask;
        }
    }
}
