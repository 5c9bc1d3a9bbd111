/*
 * List of case procedures. Pressing Enter on one creates an event from it through the CRM API,
 * under a progress window. The event's owner is the current user, or, when commisioned is true, an
 * employee picked in a dialog. The optional interval gives the event's start and end. On success
 * it returns a command chain that opens the new event, sets Executed and then asks this window to
 * close.
 */
using ELMEVEX;
using System;
using System.Threading.Tasks;
using FenraNix.UI;
using FenraNix.UI.Annotations;
using Allaren.API;
using Allaren.API.Controllers.AllarenUser.CRM;
using Allaren.API.DB.Common;
using Allaren.API.DTO;
using Allaren.API.DTO.CRM;
using Allaren.API.AllarenMobile;
using Allaren.Collections.ObjectModel;
using Allaren.ComponentModel;
using Allaren.Core;
using Allaren.Data;
using Allaren.Data.Repositories.Parameters;
using Allaren.Data.Translation;
using Allaren.FileTransfer;
using Allaren.FilteringModel;
using Allaren.Modules.CRM.Events.Data.Entities;
using Allaren.Modules.CRM.Events.Data.Models;
using Allaren.Modules.CRM.Events.Data.Repositories;
using Allaren.Modules.Message.Data.Entities;
using Allaren.Modules.Profiles.Logic;
using Allaren.Modules.ReportingModel.Data.Entities;
using Allaren.UI;
using Allaren.UI.EntityUI;
using Allaren.UI.Results;
using Allaren.UI.ViewModels;
using Allaren.Utils;

namespace Allaren.Modules.CRM.Events.UI.ViewModels;

[UIController(typeof(CaseProceduresController))]
public sealed class CaseProceduresVM : ListVM
{
    #region Properties

    /// <summary>
    /// Becomes true only after the card of a created event has been shown, as the second step of
    /// the returned command chain.
    /// </summary>
    public bool Executed { get; private set; }

    #endregion

    #region Constructor

    public CaseProceduresVM(bool commisioned = false, DateTimeInterval? interval = null) : base(false)
    {
        // The loader ignores its argument and always reads the full procedure list from the event
        // repository.
        Items = new ReportSource<CaseProcedureModel, CaseProcedureItemVM>(_ => AllarenUnitOfWork.Instance.GetRepository<IEventRepository>().GetCaseProcedureList(), x => new CaseProcedureItemVM(x), 100);

        EnterActionWithUIResult = async () =>
        {
            // With no procedure focused, the action returns null and creates nothing.
            if (FocusedItem is not CaseProcedureItemVM item)
                return null;

            // The employee is settled before the progress window opens; cancelling the selection
            // dialog throws OperationCanceledException here, so no API call is made.
            var employeeId = await GetEmployeeId(commisioned);
            int? eventId = null;

            await AllarenUIManager.ShowProgressWindowAsync(this, NetTranslationsHelper._TX("Tworzenie zdarzenia według procedury sprawy..."), async () =>
            {
                // The API call runs on the thread pool through Task.Run. A null interval sends
                // null start and end dates.
                var model = await Task.Run(() => AllarenApi.CRMZdarzenia.DodajWedlugProcedury(new ZdarzenieWedlugProceduryNoweDTO
                {
                    ProceduraSprawyID = item.Model.Id
                    , Wlasciciel = new PracownikLubGrupa
                    {
                        PracownikID = employeeId
                    }
                    , DataCzasRozpoczecia = interval?.Start
                    , DataCzasZakonczenia = interval?.End
                }));

                eventId = model.ID;
            });

            // eventId stays null if the progress action ended without assigning it.
            if (eventId == null)
                throw new Exception(NetTranslationsHelper._TX("Nie utworzono zdarzenia"));

            // The steps run in order: show the event card, then set Executed, then request close
            // with a true result.
            return UICommand.Action(async () => await AllarenEntityUIManager.ShowAsync<Event>(eventId.Value))
                            .Then(() => Executed = true)
                            .Then(UICommand.RequestClose(true));
        };
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Not commisioned: returns the current user's id, and the null-forgiving .Value throws if the
    /// profile has none. Commisioned: a null selection cancels, otherwise the item key is used, and
    /// a null key also falls back to the current user.
    /// </summary>
    private static async Task<int> GetEmployeeId(bool commisioned)
    {
        int? employeeId = null;
        if (commisioned)
        {
            var item = await AllarenUIManager.ShowSelectDialogAsync(AllarenDictionaryType.Employee);
            if (item == null)
                throw new OperationCanceledException();

            employeeId = (int?)item?.Key;
        }

        return employeeId ?? ProfileManager.Instance.Profile.AllarenUserID!.Value;
    }

    #endregion

    #region UI

    public override string ToString()
        => NetTranslationsHelper._TX("Procedury sprawy");

    public override bool PersistListSettings => true;

    #endregion


}
