// Stands in for Android.Webkit.JavascriptInterfaceAttribute (Mono.Android): marks a method JavaScript may call.
using System;

namespace Android.Webkit;

[AttributeUsage(AttributeTargets.Method)]
public sealed class JavascriptInterfaceAttribute : Attribute
{
}
