using Newtonsoft.Json;
using ELMEVEX.Data;
using ELMEVEX.Dataflow;
using ELMEVEX.Data.SQL;
using ELMEVEX.Logic.DAL;
using ELMEVEX.Logic.DAL.BO;
using Allaren.Framework;
using ELMEVEX.Logic.BLL.Domains.Event;
using Lite.Repositories;
using TalteZa.Repositories.ModelProviders.Client;
using TalteZa.Entities;
using Allaren.API.DTO.CRM;
using TalteZa.Json.CRM;
using Allaren.Json;
using TalteZa.Json;
using Allaren.Logic;
using TalteZa.Structures;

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
