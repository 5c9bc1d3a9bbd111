/*
 * Adds a provider's reported availability and extra data for the main activity's StatusChanged
 * events.
 */
using Android.Locations;
using Android.OS;
using System;

namespace TalteZa.Android.Device.Models
{
    public class LocationStatusEventArgs : LocationProviderEventArgs
    {
        public Availability Status { get; set; }

        public Bundle Extras { get; set; }
    }
}
