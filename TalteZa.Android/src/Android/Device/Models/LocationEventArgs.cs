/*
 * Carries a new location fix from the main activity's LocationChanged event.
 */
using Android.Locations;
using System;

namespace TalteZa.Android.Device.Models
{
    public class LocationEventArgs : EventArgs
    {
        public Location Location { get; set; }
    }
}
