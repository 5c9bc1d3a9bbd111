using System.Collections.Generic;

namespace FenraNix.UI.Components;

/// <summary>
/// The validation state of a model: its entries and the states of its members and collection items.
/// </summary>
public interface IDataState
{
    /// <summary>The highest type of its own entries and of its children.</summary>
    DataStateType Type { get; }
    IList<DataStateEntry> Entries { get; }
    IList<IDataState> Children { get; }
}
