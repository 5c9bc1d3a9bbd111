/*
 * Abstract base for page-level visual models that expose their children through GetChildren. That
 * method also drives the inherited AutoSize check. Pages also carry a name, title, icon and
 * partial flag.
 */
using System.Collections.Generic;
using FenraNix.UI.Design.Models;

namespace FenraNix.UI.Design.ViewModels
{
    public abstract class UIPageModel : UIVisualModel, IUIVisualModelTree
    {
        // Abstract

        public abstract IEnumerable<UIVisualModel> GetChildren();

        // Properties

        public bool IsPartial { get; set; }
        public string Name { get; set; }
        public UIElementDisplay Title { get; set; }
        public UIElementIcon Icon { get; set; }
    }
}
