/*
 * Three application kinds with explicit values zero through two.
 */
using JetBrains.Annotations;

namespace Allaren
{
    [PublicAPI]
    public enum AllarenApplication
    {
        Allaren = 0,
        TalteZa = 1,
        AllarenB2b = 2,
    }
}
