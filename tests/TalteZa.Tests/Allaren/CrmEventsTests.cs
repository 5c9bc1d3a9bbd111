using System;
using System.Collections;
using System.Linq;
using Allaren.Framework;
using Allaren.Modules.CRM.Events.UI.ViewModels;
using TalteZa.Entities;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Allaren.API.DTO;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren events module on the example profile: works on an event (the work card and the event's list of works).
    [Collection(nameof(XamFormsTestHost))]
    public class CrmEventsTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Work_added_through_its_card_is_listed_on_its_event()
        {
            var works = JobHost.Run(async () =>
            {
                var card = await VendoAsyncClassFactory.CreateEntityVM<WorkVM, Work>(new Work
                {
                    EmployeeID = 1, ConnectedObjectDataType = (int)TypDanychRekordu.Zdarzenie, ConnectedObjectID = 1, Start = new DateTime(2026, 3, 2, 8, 0, 0)
                });
                card.Subject = "Montaż";
                card.TotalHours = 2.5;
                await new WorkController().Ok(card);

                var list = await VendoAsyncClassFactory.Create<WorksVM>(x => x.SetInitializationParameters(TypDanychRekordu.Zdarzenie, () => new[] { 1 }));
                return ((IEnumerable)list.Items).Cast<WorkListItemVM>().Select(x => (x.Subject, x.TotalHours)).ToArray();
            });

            Assert.Contains(("Montaż", (double?)2.5), works);
        }
    }
}
