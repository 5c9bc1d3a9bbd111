using System.Collections;

namespace Allaren.Collections.ObjectModel
{
    /// <summary>
    /// A list's source of items that reloads on <see cref="Refresh"/> with the current search text.
    /// </summary>
    public interface IReportSource : IEnumerable
    {
        string SearchText { get; set; }

        void Refresh();
    }
}
