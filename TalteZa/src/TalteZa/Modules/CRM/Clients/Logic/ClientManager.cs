/*
 * Builds new, unsaved Client entities with fixed defaults: KindId 1, a client type, and both the
 * founding and the attending employee set to the current profile's user id. The pickup-point
 * variant also sets PayerId and a different type. Both read ProfileManager.Instance.Profile, so a
 * profile must be loaded first.
 */
using Newtonsoft.Json;
using ELMEVEX.Data;
using Allaren.Framework;
using TalteZa.Entities;
using Allaren.API.DTO.CRM;
using Allaren.Logic;

namespace TalteZa.Modules.CRM.Clients.Logic
{
   	public static class ClientManager
    {
        #region create

        public static Client CreateNew()
        {
            return new Client()
            {
                KindId = 1,
                ETyp = KlientTyp.FizycznyKlient,
                EmployeeFoundId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                EmployeeAttendantId = ProfileManager.Instance.Profile.AllarenUserID.Value,
            };
        }

        /// <summary>
        /// payerClientId is copied into PayerId as given.
        /// </summary>
        public static Client CreateNewPickUpPoint(int payerClientId)
        {
            return new Client()
            {
                KindId = 1,
                PayerId = payerClientId,
                ETyp = KlientTyp.PunktOdbioru,
                EmployeeFoundId = ProfileManager.Instance.Profile.AllarenUserID.Value,
                EmployeeAttendantId = ProfileManager.Instance.Profile.AllarenUserID.Value,
            };
        }

        #endregion
    }
}
