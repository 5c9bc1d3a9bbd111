/*
 * Activity that reports location updates through a LocationChanged event.
 */
using Android.App;
using Android.Gms.Location;
using System;

namespace TalteZa.Android.Device.Models
{
    public interface IGoogleLocationActivity
    {
        event EventHandler<LocationEventArgs> LocationChanged;
    }
}
