using System.Collections.Generic;
using System.Threading.Tasks;
using Allaren.Data.Repositories;

namespace Allaren.Modules.Media.Data.Repositories
{
    /// <summary>
    /// The attachments of an e-mail offline: the profile database keeps none.
    /// </summary>
    [RepositoryExport(false)]
    public class EmailAttachmentOfflineRepository : IEmailAttachmentRepository
    {
        public Task<IList<EmailAttachment>> List(int mailId) => Task.FromResult<IList<EmailAttachment>>(new List<EmailAttachment>());
    }
}
