/*
 * Returns a fixed build timestamp converted from an OLE Automation date.
 */
namespace Allaren
{
    using System;

    public static class AllarenVersionGeneratedHelper
    {
        public static DateTime GetBuildDateTime()
        {
            return DateTime.FromOADate(45448.3908511227);
        }
    }
}
