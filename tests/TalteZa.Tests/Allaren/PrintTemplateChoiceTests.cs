using System;
using System.Linq;
using Allaren.API.DTO;
using Allaren.Modules.Printing.UI.ViewModels;
using TalteZa.Tests.App.Jobs;
using TalteZa.Tests.XamForms;
using Xunit;

namespace TalteZa.Tests.Allaren
{
    // The Allaren print-template choice on the example profile: it offers the mobile print templates of the record's data type
    // (an active default template for every document) and none for a data type without templates.
    [Collection(nameof(XamFormsTestHost))]
    public class PrintTemplateChoiceTests : IDisposable
    {
        private readonly AllarenExampleProfile m_profile = new AllarenExampleProfile();

        public void Dispose() => m_profile.Dispose();

        [Fact]
        public void Choice_OffersTheTemplatesOfTheDataType()
        {
            var (documents, clients) = JobHost.Run(async () =>
            {
                global::TalteZa.Data.UnitOfWork.Instance.MobilePrintTemplatesRepository.Upsert(new global::TalteZa.Entities.MobilePrintTemplate
                {
                    Id = 2, DataType = TypDanychRekordu.Dokument, Name = "Dokument - wydruk mobilny", Content = "DOKUMENT", IsActive = true, IsDefault = true
                });
                var documents = new MobilePrintTemplatesVM(TypDanychRekordu.Dokument);
                var clients = new MobilePrintTemplatesVM(TypDanychRekordu.Klient);
                await JobHost.Until(() => documents.Items.Count > 0);
                await System.Threading.Tasks.Task.Delay(200);
                return (documents.Items.Select(x => x.Model.Name).ToArray(), clients.Items.Count);
            });

            Assert.Equal(new[] { "Dokument - wydruk mobilny" }, documents);
            Assert.Equal(0, clients);
        }
    }
}
