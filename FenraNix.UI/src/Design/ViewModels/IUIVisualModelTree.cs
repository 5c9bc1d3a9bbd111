using System.Collections.Generic;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A visual model that holds other visual models.
    /// </summary>
    public interface IUIVisualModelTree
    {
        IEnumerable<UIVisualModel> GetChildren();
    }
}
