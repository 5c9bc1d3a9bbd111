// Stands in for Android.Runtime.GeneratedEnumAttribute (Mono.Android): marks a parameter bound from a Java int as an enum.
using System;

namespace Android.Runtime;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
public sealed class GeneratedEnumAttribute : Attribute
{
}
