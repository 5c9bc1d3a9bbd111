/*
 * Names the location provider that was enabled or disabled in the main activity's events.
 */
using System;

namespace TalteZa.Android.Device.Models
{
    public class LocationProviderEventArgs : EventArgs
    {
        public string Provider { get; set; }
    }
}
