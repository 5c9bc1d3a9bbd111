/*
 * Holds a background action's outcome as a tri-state: true for success, false for failure with an
 * optional exception, and null for aborted. Create reuses shared instances for the two cases that
 * carry no exception.
 */
using System;

namespace FenraNix.UI;

public class UIBackgroundActionResult
{
    /// <summary>
    /// Every Create call with a null or true status returns one of these shared instances, so
    /// neither ever holds an exception.
    /// </summary>
    private static readonly UIBackgroundActionResult s_aborted = new(null, null);
    private static readonly UIBackgroundActionResult s_success = new(true, null);

    public bool? Result { get; }
    /// <summary>
    /// Same value as Result.
    /// </summary>
    public bool? Status => Result;
    public Exception? Exception { get; }

    private UIBackgroundActionResult(bool? result, Exception? exception)
    {
        Result = result;
        Exception = exception;
    }

    /// <summary>
    /// For example, Create(true, ex) returns the shared success instance and discards ex. Only a
    /// false status keeps the exception.
    /// </summary>
    public static UIBackgroundActionResult Create(bool? status, Exception? exception = null)
    {
        if (!status.HasValue)
            return s_aborted;
        else if (status.Value)
            return s_success;
        else
            return new UIBackgroundActionResult(false, exception);
    }
}
