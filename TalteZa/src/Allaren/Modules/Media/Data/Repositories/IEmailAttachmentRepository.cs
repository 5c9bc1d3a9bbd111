using System.Collections.Generic;
using System.Threading.Tasks;

namespace Allaren.Modules.Media.Data.Repositories
{
    /// <summary>
    /// The attachments of an e-mail.
    /// </summary>
    public interface IEmailAttachmentRepository
    {
        Task<IList<EmailAttachment>> List(int mailId);
    }
}
