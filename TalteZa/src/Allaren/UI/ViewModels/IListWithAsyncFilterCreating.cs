using System;
using Allaren.Framework;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A list that creates its filter asynchronously and tells when the filter is created.
    /// </summary>
    public interface IListWithAsyncFilterCreating
    {
        event AsyncEventHandler<EventArgs> FilterCreated;
    }
}
