using System;

namespace FenraNix.UI.Components;

/// <summary>A data source of windows (a workspace) that keeps the layout of the control showing it.</summary>
public interface IDataSourceWithLayout
{
    /// <summary>Set by the control: gives its current layout; null when no control shows the source.</summary>
    Func<object> CurrentLayoutProvider { get; set; }

    /// <summary>A layout the control applies (and clears) when it shows the windows next time.</summary>
    object PendingLayout { get; set; }
}
