using System.Collections.Generic;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A group of commands (a controller string property marked as group definition, or a group named in UIGroupAttribute).
    /// </summary>
    public class UIElementCommandGroup : UIElementCommandBase
    {
        public IUICommandGroup Group { get; set; }
        public IList<UIElementCommandBase> Items { get; } = new List<UIElementCommandBase>();
        public override IUIMenuItem Item => Group;

        public UIElementCommandGroup(UIModelController controller)
            : base(controller)
        {
        }
    }
}
