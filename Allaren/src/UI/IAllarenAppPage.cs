/*
 * Describes an application page: icon, caption, the group it sits in, the permission rule for
 * access, and async creation of its content.
 */
using JetBrains.Annotations;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Allaren.Security;

namespace Allaren.UI
{
    [PublicAPI]
    [Guid("B29E2AD4-E9CA-48E1-9782-98FF29938B49")]
    public interface IAllarenAppPage
    {
        object Icon { get; }
        string Caption { get; }
        AllarenAppPageGroupId GroupId { get; }
        PermissionRule Access { get; }

        Task<object> CreateContentAsync();
    }
}
