using System;

namespace Allaren.Framework
{
    /// <summary>
    /// The platform's hook for exceptions that no code catches (the platform exports the implementation).
    /// </summary>
    public interface IPlatformDependantExceptionHandler
    {
        event EventHandler<ExceptionEventArgs> ExceptionOccured;
    }
}
