using System.Collections;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// A list's source of items that reloads (IRefreshableDataSource.Refresh) with the current search text.
    /// </summary>
    public interface IReportSource : IEnumerable, FenraNix.UI.Components.IRefreshableDataSource
    {
        string SearchText { get; set; }
    }
}
