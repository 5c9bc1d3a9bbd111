namespace FenraNix.UI.Components;

/// <summary>A data source that gives the layout a list starts with (a ListLayoutModel or a platform layout).</summary>
public interface IDataSourceWithDefaultLayout
{
    object GetDefaultLayout();
}
