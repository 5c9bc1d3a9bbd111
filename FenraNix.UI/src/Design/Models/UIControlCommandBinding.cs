namespace FenraNix.UI.Design.Models
{
    /// <summary>
    /// A control event that executes a command (UIControlCommandBindingAttribute).
    /// </summary>
    public class UIControlCommandBinding
    {
        public string ControlEventName { get; }
        public UIElementCommand Command { get; }

        public UIControlCommandBinding(string controlEventName, UIElementCommand command)
        {
            ControlEventName = controlEventName;
            Command = command;
        }
    }
}
