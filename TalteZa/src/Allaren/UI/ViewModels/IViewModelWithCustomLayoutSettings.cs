using System.Collections.Generic;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A view model that saves settings of its own (copied from and to its model) with its layout.
    /// </summary>
    public interface IViewModelWithCustomLayoutSettings
    {
        string CustomLayoutKey { get; }

        bool PersistCustomLayoutSettings { get; }

        IDictionary<string, object> CopyCustomSettingsFromModel();

        void CopyCustomSettingsToModel(IDictionary<string, object> settings);
    }
}
