using Allaren.UI.Helpers;

namespace Allaren.UI.ViewModels
{
    /// <summary>
    /// A saved layout of a list offered for choosing (LayoutsSelectDisplay): the layout itself and the variant it was saved for.
    /// </summary>
    public class SavedLayoutStateItemVM : DisplayVM
    {
        public SavedLayoutStateItemVM(string key, LayoutModel container)
            : base(key, container.Info.VariantId == null ? container.Info.Variant.ToString() : $"{container.Info.Variant} {container.Info.VariantId}")
        {
            Container = container;
        }

        public LayoutModel Container { get; }
    }
}
