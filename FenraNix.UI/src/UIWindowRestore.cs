/*
 * Command result holding two delegates: a predicate tested against a model object, and a factory
 * for an optional follow-up result. Only code in this assembly can create one.
 */
using System;

namespace FenraNix.UI;

public class UIWindowRestore : IUICommandResult
{
    internal Func<object, bool> IsModelMatching { get; }
    internal Func<IUICommandResult?> WhenNotExists { get; }

    internal UIWindowRestore(Func<object, bool> isModelMatching, Func<IUICommandResult?> whenNotExists)
    {
        IsModelMatching = isModelMatching;
        WhenNotExists = whenNotExists;
    }
}
