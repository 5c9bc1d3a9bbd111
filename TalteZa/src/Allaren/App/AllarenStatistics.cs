/*
 * Carries one timing value: the last window creation TimeSpan.
 */
using System;

namespace Allaren.App
{

    public class AllarenStatistics
    {
        public TimeSpan LastWindowCreationTime { get; set; }
    }
}
