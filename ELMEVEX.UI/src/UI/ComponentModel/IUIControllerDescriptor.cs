namespace ELMEVEX.UI.ComponentModel
{
    using System.Collections.Generic;
    using FenraNix.UI;
    using FenraNix.UI.ComponentModel;

    /// <summary>
    /// Describes a controller: the component and its commands.
    /// </summary>
    public interface IUIControllerDescriptor
    {
        IMemberDescriptor Component { get; }

        IList<IUICommand> Commands { get; }
    }
}
