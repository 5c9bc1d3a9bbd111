using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.API.DTO;
using Allaren.Data;
using Allaren.Data.Settings;
using Allaren.Device;
using Allaren.Framework;
using TalteZa.Device.PhoneCallReceivers;
using TalteZa.Device.Helpers;
using TalteZa.Data.Repositories;
using Allaren.Modules.Profiles.Logic;
using Allaren.Utils;

namespace TalteZa.Device.PhoneCallListeners
{
    public class AddEventPhoneListener : IPhoneCallsListener
    {
        /// <summary>
        /// True only for IncomingCallEnded or OutgoingCallEnded with GetAddEventAfterPhoneCall
        /// enabled; unlike the other listeners, no permission is checked.
        /// </summary>
        public async Task<bool> IsAvailable(PhoneCallEventArgs e)
        {
            var result = (e.Type == PhoneCallEventType.IncomingCallEnded ||
                          e.Type == PhoneCallEventType.OutgoingCallEnded);
            if (result)
                result &= await AllarenSettingsManager.GetAddEventAfterPhoneCall();

            return result;
        }

        public async Task OnCallStateChanged(PhoneCallEventArgs e)
        {
            var contacts = AllarenDependencyManager.Get<IContactsService>();
            // Falls back to the raw e.Number when there is no normalized number, and passes null
            // instead of a list of record types.
            var powiazane = await AllarenAppContext.ExecuteDataMethodDependingOnMode(() =>
                    AllarenUnitOfWork.Instance.GetRepository<IPhoneNumberRepository>().GetConnectedObjects(e.NormalizedNumber ?? e.Number, null));
            // Zero or several matches show nothing; the message prefers e.Number over the
            // normalized form, the reverse of the lookup order.
            if (powiazane.Count == 1)
                NotificationsHelper.Default.Build(NotificationKind.EndCallNotification, $"Allaren - {ProfileManager.Instance.Profile.CompanyName}",
                        $"Zakończono rozmowę z {powiazane.FirstOrDefault().DisplayName} ({e.Number ?? e.NormalizedNumber}). Czy chcesz dodać zdarzenie?")
                    .AddAction(b => b.Type(NotificationActionType.Yes).Delegate(x => this.AddEventDelegate(powiazane.FirstOrDefault(), x, e.NormalizedNumber ?? e.Number, e.StartDate, e.EndDate)))
                    .AddAction(b => b.Type(NotificationActionType.Remove).Title("Dodaj").Delegate(x => AddEventDelegate(powiazane.FirstOrDefault(), x, e.NormalizedNumber ?? e.Number, e.StartDate, e.EndDate)))
                    .Show();
        }

        private Task AddEventDelegate(PhoneNumberConnectedObject p, NotificationActionArgs args, String number, DateTime startDate, DateTime endDate)
        {
            String startupLink = null;
            // Joins the four parameters with & as key=value pairs, each value formatted by
            // DataHelper.ToString, so startDate and endDate carry the call's times.
            Func<String, String, String> addEventLink = (cid, eid) =>
            {
                var parms = new Dictionary<String, Object>()
                {
                    { "clientid", cid },
                    { "employeeid", eid },
                    { "startDate", startDate },
                    { "endDate", endDate }
                };
                return $"talteza://crm/events/addnew?{String.Join("&", parms.Select(x => $"{x.Key}={DataHelper.ToString(x.Value)}"))}";
            };

            // A Pracownicy match ends the action here without launching anything.
            if (p.EType == TypDanychRekordu.Pracownicy)
                return Task.CompletedTask;

            // Kontrahenci and Klient pass the object's own Id as clientid, while
            // KatalogPojecKategoria and KontaktOsoba pass ConnectedObjectId; any other type throws
            // NotSupportedException from the action. employeeid is always the literal ''.
            if (p.EType == TypDanychRekordu.Kontrahenci || p.EType == TypDanychRekordu.Klient)
                startupLink = addEventLink(p.Id.ToString(), "''");
            else if (p.EType == TypDanychRekordu.KatalogPojecKategoria || p.EType == TypDanychRekordu.KontaktOsoba)
                startupLink = addEventLink(p.ConnectedObjectId.ToString(), "''");
            else
                throw new NotSupportedException();

            // StartupProfile is null when no profile is loaded.
            AllarenAppPlatform.Current.LaunchApplication(new Tuple<string, string>("StartupLink", startupLink),
                new Tuple<string, string>("StartupProfile", ProfileManager.Instance.Profile?.Id.ToString()));

            return Task.CompletedTask;
        }
    }
}
