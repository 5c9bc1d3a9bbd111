/*
 * Lists the case procedures loaded from the event repository. Choosing one creates a new event
 * from that procedure through the user API, with the current user as owner, while a progress
 * window is shown. When the work finishes, the list closes and the created event's card opens.
 * CaseProcedureItemVM supplies the code and name columns of each row, and CaseProceduresController
 * adds nothing to the standard list controller.
 */
namespace TalteZa.Modules.CRM.Events.ViewModels
{
    using TalteZa.Models.CRM;
    using Resources;
    using Allaren.Collections.ObjectModel;
    using TalteZa.Data;
    using Allaren.UI.ViewModels;
    using Logic;
    using TalteZa.Modules.Documents.Logic;
    using System;
    using ELMEVEX.UI.Attributes;
    using Allaren.Logic;
    using Vendo.API.DB.Common;
    using Vendo.API.DTO.CRM;
    using Allaren.Framework;
    using Allaren.UI;

    [UIController(typeof(CaseProceduresController))]
    public sealed class CaseProceduresVM : ListVM
    {
        public CaseProceduresVM() : base(false)
        {
            this.Items = new ReportSource<CaseProcedureModel, CaseProcedureItemVM>(
                filter => UnitOfWork.Instance.EventRepository.GetCaseProcedureList(),
                v => new CaseProcedureItemVM(v));

            this.EnterAction = () =>
            {
                // Enter does nothing when no row is focused.
                var item = this.FocusedItem as CaseProcedureItemVM;
                if (item == null)
                {
                    return;
                }

                int? eventId = null;

                VendoUIManager.ShowProgressWindow(this, "Tworzenie zdarzenia według procedury sprawy...",
                onWorking: () =>
                {
                    // The owner is the profile's Vendo user id read with .Value, so a profile
                    // without that id throws here.
                    var createdEvent = ProfileManager.Instance.Api.VendoUserContext.CRMZdarzenia.DodajWedlugProcedury(new ZdarzenieWedlugProceduryNoweDTO()
                    {
                        ProceduraSprawyID = item.Model.Id,
                        Wlasciciel = new PracownikLubGrupa()
                        {
                            PracownikID = ProfileManager.Instance.Profile.VendoUserID.Value
                        }
                    });
                    eventId = createdEvent.ID;
                },
                onFinished: () =>
                {
                    // A missing id means the API call did not set it, and the error goes to the
                    // progress window's finish handling.
                    if (!eventId.HasValue)
                    {
                        throw new Exception("Nie utworzono zdarzenia");
                    }

                    // This list closes before the new event card opens.
                    VendoUIManager.Close(this, true);
                    CardManager.ShowCard<Event>(eventId.Value);
                });
            };
        }

        public override string ToString()
        {
            return "Procedury sprawy";
        }
    }

    public class CaseProcedureItemVM
    {
        public CaseProcedureModel Model { get; }

        [UIListColumn]
        [UILayout(0)]
        public string Code
        {
            get
            {
                return this.Model.Code;
            }
        }

        [UIListColumn]
        [UILayout(1)]
        public string Name
        {
            get
            {
                return this.Model.Name;
            }
        }
        public CaseProcedureItemVM(CaseProcedureModel model)
        {
            this.Model = model;
        }
    }

    public class CaseProceduresController : TalteZa.UI.Controllers.ListController
    {
    }
}
