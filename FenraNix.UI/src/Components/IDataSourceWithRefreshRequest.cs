using System;

namespace FenraNix.UI.Components;

/// <summary>A data source that asks the control showing it to reload its items.</summary>
public interface IDataSourceWithRefreshRequest
{
    event EventHandler RefreshRequested;
}
