/*
 * Three application modes; Normal is zero, so it is the default value.
 */
using JetBrains.Annotations;

namespace Allaren
{
    [PublicAPI]
    public enum AllarenApplicationMode
    {
        Normal = 0,
        Reader = 1,
        Bot = 2,
    }
}
