using System.ComponentModel;
using FenraNix.UI.Annotations;
using Allaren.UI.ViewModels;

namespace Allaren.Modules.ApplicationShortcuts.UI.ViewModels
{
    /// <summary>
    /// The preview of a shortcut's icon in its color (the shortcut card's Icon command).
    /// </summary>
    public class IconPreviewVM : VendoBaseVM
    {
        public IconPreviewVM(object icon, UIColor? color)
        {
            Icon = color.HasValue ? new UIIconWithColor(icon, color.Value) : icon;
        }

        [DisplayName("Ikona")]
        [UILayout(0)]
        public object Icon { get; }

        public override string ToString() => NetTranslationsHelper._TX("Ikona");
    }
}
