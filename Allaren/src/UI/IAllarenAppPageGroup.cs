/*
 * Describes a group of app pages by its icon and caption alone.
 */
using JetBrains.Annotations;
using System.Runtime.InteropServices;

namespace Allaren.UI
{
    [PublicAPI]
    [Guid("992E8998-D052-4113-B1E5-D45C1DB8018B")]
    public interface IAllarenAppPageGroup
    {
        object Icon { get; }
        string Caption { get; }
    }
}
