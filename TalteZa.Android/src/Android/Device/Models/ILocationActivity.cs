/*
 * Activity events for location updates, provider enabled or disabled, status changes, and the
 * activity resuming or pausing.
 */
using Android.App;
using Android.Locations;
using System;

namespace TalteZa.Android.Device.Models
{
    public interface ILocationActivity
    {
        event EventHandler<LocationEventArgs> LocationChanged;

        event EventHandler<LocationProviderEventArgs> ProviderDisabled;

        event EventHandler<LocationProviderEventArgs> ProviderEnabled;

        event EventHandler<LocationStatusEventArgs> StatusChanged;

        event EventHandler Resume;
        event EventHandler Pause;
    }
}
