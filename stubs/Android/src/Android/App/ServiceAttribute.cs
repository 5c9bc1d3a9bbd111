// Stands in for Android.App.ServiceAttribute (Mono.Android): the manifest entry of a service.
using System;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class ServiceAttribute : Attribute
{
}
