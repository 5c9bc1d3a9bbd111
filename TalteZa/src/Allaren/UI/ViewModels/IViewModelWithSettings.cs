using System.Collections.Generic;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A view model whose view state (a dictionary of the view's settings) is saved and restored by the layout managers.
    /// </summary>
    public interface IViewModelWithSettings
    {
        IDictionary<string, object> StateContainer { get; }

        string StateContainerId { get; }

        bool PersistSettings { get; }

        void ResetStateContainer(IDictionary<string, object> stateContainer);
    }
}
