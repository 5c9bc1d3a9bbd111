// Stands in for Java.Lang.Object (Mono.Android / Java.Interop): the base of every Java-side object; here only IDisposable.
using System;

namespace Java.Lang;

public class Object : IDisposable
{
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }
}
