/*
 * Supplies the fixed application name as a read-only static property.
 */
namespace Allaren
{
    public static class AllarenAppInfo
    {
        public static string AppName => "TalteZa";
    }
}
