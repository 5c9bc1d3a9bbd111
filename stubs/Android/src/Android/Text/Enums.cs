// Stands in for the Android.Text enums and interfaces (Mono.Android) that 006, 009 and 013 name, with Android's values.
using System;

namespace Android.Text;

[Flags]
public enum InputTypes
{
    Null = 0,
    ClassText = 1,
    ClassNumber = 2,
    NumberFlagSigned = 4096,
    NumberFlagDecimal = 8192,
}

public enum FromHtmlOptions
{
    ModeLegacy = 0,
}

public interface ISpanned : Java.Lang.ICharSequence
{
}
