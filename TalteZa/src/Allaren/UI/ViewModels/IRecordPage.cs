using System;
using System.Threading.Tasks;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A page of a record's window (<see cref="RecordPage{T}"/>): the provider of its view, created when the page is first shown.
    /// </summary>
    public interface IRecordPage
    {
        Func<Task<object>> ViewProvider { get; }
    }
}
