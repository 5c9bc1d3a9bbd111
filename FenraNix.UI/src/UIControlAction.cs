/*
 * Command result naming a property and an action to perform on the control bound to it, with an
 * optional context object.
 */
namespace FenraNix.UI
{
    public class UIControlAction : IUICommandResult
    {
        /// <summary>
        /// Null when built with the two-argument constructor. Neither constructor validates either
        /// name.
        /// </summary>
        public object? Context { get; }
        public string PropertyName { get; }
        public string ActionName { get; }

        public UIControlAction(string propertyName, string actionName)
        {
            PropertyName = propertyName;
            ActionName = actionName;
        }
        public UIControlAction(object context, string propertyName, string actionName)
        {
            Context = context;
            PropertyName = propertyName;
            ActionName = actionName;
        }
    }
}
