namespace FenraNix.UI.Design.ViewModels
{
    /// <summary>
    /// A menu button that executes a command.
    /// </summary>
    public class UIMenuButtonModel : UIMenuItemModel
    {
        public IUICommand Command { get; set; }
        public string Shortcut { get; set; }

        public override string ToString() => "Button: " + Command;
    }
}
