/*
 * Holds a controller's component descriptor and command list; both must be non-null.
 */
namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;
    using FenraNix.UI.ComponentModel;
    using ELMEVEX.Utils;

    public class UIControllerDescriptor : IUIControllerDescriptor
    {
        public UIControllerDescriptor(IMemberDescriptor component, IList<IUICommand> commands)
        {
            Guard.ArgumentNotNull(component, nameof(component));
            Guard.ArgumentNotNull(commands, nameof(commands));

            Component = component;
            // The caller's list itself is kept, so later changes to it show through Commands.
            Commands = commands;
        }

        public IMemberDescriptor Component { get; }

        public IList<IUICommand> Commands { get; }
    }
}
