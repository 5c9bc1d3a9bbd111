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

        public UIElementCommand(UIModelController controller)
            : base(controller)
        {
        }
    }
}
