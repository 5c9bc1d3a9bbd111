namespace FenraNix.UI.Components;

/// <summary>Marks a list whose items a control shows read-only.</summary>
public interface IReadOnlyDataSource
{
}
