using FenraNix.UI.Annotations;

namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A command of a model (a controller method marked with UICommandAttribute).
    /// </summary>
    public class UIElementCommand : UIElementCommandBase
    {
        public IUICommand Command { get; set; }
        public bool HasCustomArguments { get; set; }
        public override IUIMenuItem Item => Command;

        /// <summary>Older name: the name the command is found by.</summary>
        public string CommandName { get => Name; set => Name = value; }
        /// <summary>Older flag: false keeps the command out of the menus (Section None).</summary>
        public bool IsMenuElement { get => Section != UICommandSection.None; set => Section = value ? (Section == UICommandSection.None ? UICommandSection.Default : Section) : UICommandSection.None; }

        public UIElementCommand()
            : base(null)
        {
        }
        public UIElementCommand(UIModelController controller)
            : base(controller)
        {
        }
    }
}
