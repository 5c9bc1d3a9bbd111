namespace FenraNix.UI.Components;

/// <summary>The validation state of one item of a collection.</summary>
public interface IDataItemState : IDataState
{
    object Item { get; }
}
