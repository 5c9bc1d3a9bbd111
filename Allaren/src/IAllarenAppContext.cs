/*
 * Current company, user and optional client, plus service-mode and developer-mode flags.
 */
using Allaren.Identity;
using JetBrains.Annotations;

namespace Allaren
{
    [PublicAPI]
    public interface IAllarenAppContext
    {
        bool IsServiceMode { get; }
        bool IsDeveloperMode { get; }

        int CompanyId { get; }
        int UserId { get; }
        IUser User { get; }
        int? ClientId { get; }
    }
}
