using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Allaren.Data.Repositories;
using Vendo.API.DTO.CRM;

namespace Allaren.Modules.Media.Data.Repositories
{
    /// <summary>
    /// The attachments of an e-mail, read from the API with the e-mail (its "Zalaczniki" field).
    /// </summary>
    [RepositoryExport(true)]
    public class EmailAttachmentRepository : IEmailAttachmentRepository
    {
        public async Task<IList<EmailAttachment>> List(int mailId)
        {
            var mail = (await Task.Run(() => ProfileManager.Instance.Api.VendoUserContext.CRMMail.Lista(
                new MailZapytanieDTO { MaileID = new[] { mailId }, ZwracanePola = new[] { "Zalaczniki" } }, null)).ConfigureAwait(false)).FirstOrDefault();

            return mail?.Zalaczniki?.Select(x => new EmailAttachment { Name = x.Nazwa, Content = x.Zawartosc }).ToList();
        }
    }
}
