using System.Collections.Generic;

namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A menu group with its items.
    /// </summary>
    public class UIMenuGroupModel : UIMenuItemModel
    {
        public IUICommandGroup Group { get; set; }
        public IList<UIMenuItemModel> Items { get; } = new List<UIMenuItemModel>();

        public override string ToString() => "Group: " + Group;
    }
}
