/*
 * Serializable summary setting for a list column. Equality compares only Type, whose declared
 * default is None.
 */
using System;
using System.ComponentModel;

namespace FenraNix.UI.Components.States;

[Serializable]
public sealed class ListLayoutColumnSummaryModel
{
    [DefaultValue(UISummaryType.None)]
    public UISummaryType Type { get; set; }

    // Equals
    internal bool Equals(ListLayoutColumnSummaryModel other)
    {
        return Type == other.Type;
    }
}
