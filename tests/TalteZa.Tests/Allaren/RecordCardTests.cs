using System;
using Allaren.Framework;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // An Allaren record's card (RecordVM) on the Forms platform (its tabs: Production/TechnologyTabsTests).
    [Collection(nameof(XamFormsTestHost))]
    public class RecordCardTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        // A record given by its data type and id (the scheduler's item, a document's related object, a link) opens the card of the
        // entity class whose records are of that type.
        [Fact]
        public void AnEventGivenByItsDataTypeAndId_OpensInItsCard()
        {
            var card = JobHost.Run(async () =>
            {
                _ = global::Allaren.UI.EntityUI.VendoEntityUIManager.ShowAsync(global::Allaren.API.DTO.TypDanychRekordu.Zdarzenie, 1);
                var shown = await JobHost.Shown<global::Allaren.Framework.IEntityViewModel<TalteZa.Entities.Event>>();
                await JobHost.Close(shown);
                return shown;
            });

            Assert.Equal(1, card.Model.Id);
        }
    }
}
